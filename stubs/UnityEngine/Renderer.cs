// Stand-in for UnityEngine.Renderer (Unity engine): draws nothing, keeps enabled.
namespace UnityEngine
{
    public class Renderer : Component
    {
        [SerializeField] bool m_Enabled = true;

        public bool enabled
        {
            get => m_Enabled;
            set => m_Enabled = value;
        }
    }
}
