// Stand-in for UnityEngine.InputSystem.PlayerInput (Input System package): holds an actions asset
// and enables it while the component is enabled; no player joining or control schemes.
namespace UnityEngine.InputSystem
{
    public class PlayerInput : MonoBehaviour
    {
        [SerializeField] private InputActionAsset m_Actions;

        public InputActionAsset actions
        {
            get => m_Actions;
            set
            {
                if (m_Actions == value) return;
                if (m_Actions != null && isActiveAndEnabled) m_Actions.Disable();
                m_Actions = value;
                if (m_Actions != null && isActiveAndEnabled) m_Actions.Enable();
            }
        }

        private void OnEnable()
        {
            if (m_Actions != null) m_Actions.Enable();
        }

        private void OnDisable()
        {
            if (m_Actions != null) m_Actions.Disable();
        }
    }
}
