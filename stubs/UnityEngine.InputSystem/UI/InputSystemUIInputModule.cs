// Stand-in for UnityEngine.InputSystem.UI.InputSystemUIInputModule (Input System package): owns the
// default UI actions (Navigate, Submit, Cancel); on the current EventSystem's object it sends moves
// (repeating while held: 0.5 s, then every 0.1 s, unscaled) and submits to the selected object.
// No pointer handling here (the host's clicks go through StubEngine.Click).
using UnityEngine.EventSystems;

namespace UnityEngine.InputSystem.UI
{
    public class InputSystemUIInputModule : UIBehaviour
    {
        private const float MoveRepeatDelay = 0.5f;
        private const float MoveRepeatRate = 0.1f;

        private InputActionAsset m_ActionsAsset;
        private InputActionReference m_MoveAction, m_SubmitAction, m_CancelAction;
        private MoveDirection m_LastMoveDir = MoveDirection.None;
        private float m_NextMoveTime;

        public InputActionAsset actionsAsset
        {
            get { StubEnsureActions(); return m_ActionsAsset; }
        }

        public InputActionReference cancel { get { StubEnsureActions(); return m_CancelAction; } }

        private void StubEnsureActions()
        {
            if (m_ActionsAsset == null) StubCreateDefaultActions();
        }

        private void StubCreateDefaultActions()
        {
            m_ActionsAsset = ScriptableObject.CreateInstance<InputActionAsset>();
            m_ActionsAsset.name = "DefaultInputActions";
            var ui = m_ActionsAsset.AddActionMap("UI");

            var navigate = ui.AddAction("Navigate", InputActionType.Value);
            navigate.AddCompositeBinding("2DVector")
                .With("Up", "<Keyboard>/upArrow").With("Down", "<Keyboard>/downArrow")
                .With("Left", "<Keyboard>/leftArrow").With("Right", "<Keyboard>/rightArrow");
            navigate.AddCompositeBinding("2DVector")
                .With("Up", "<Keyboard>/w").With("Down", "<Keyboard>/s")
                .With("Left", "<Keyboard>/a").With("Right", "<Keyboard>/d");
            navigate.AddBinding("<Gamepad>/dpad");
            navigate.AddBinding("<Gamepad>/leftStick");

            var submitAction = ui.AddAction("Submit", InputActionType.Button, "<Keyboard>/enter");
            submitAction.AddBinding("<Keyboard>/space");
            submitAction.AddBinding("<Gamepad>/buttonSouth");

            var cancelAction = ui.AddAction("Cancel", InputActionType.Button, "<Keyboard>/escape");
            cancelAction.AddBinding("<Gamepad>/buttonEast");

            m_MoveAction = InputActionReference.Create(navigate);
            m_SubmitAction = InputActionReference.Create(submitAction);
            m_CancelAction = InputActionReference.Create(cancelAction);
        }

        internal override void StubOnEnable()
        {
            StubEnsureActions();
            m_MoveAction.action.Enable();
            m_SubmitAction.action.Enable();
            m_CancelAction.action.Enable();
            m_LastMoveDir = MoveDirection.None;
        }

        internal override void StubOnDisable()
        {
            StubEnsureActions();
            m_MoveAction.action.Disable();
            m_SubmitAction.action.Disable();
            m_CancelAction.action.Disable();
        }

        /// <summary>
        /// Only moves and submits reach the selected object in this stub. The Cancel action is
        /// enabled, but no cancel event is ever sent, unlike the Input System module, which sends
        /// one to the selected object when Cancel is pressed.
        /// </summary>
        private void Update()
        {
            EventSystem eventSystem = EventSystem.current;
            if (eventSystem == null || GetComponent<EventSystem>() != eventSystem) return;

            StubProcessMove(eventSystem);
            GameObject selected = eventSystem.currentSelectedGameObject;
            if (selected != null && m_SubmitAction.action.WasPressedThisFrame())
                ExecuteEvents.Execute(selected, new BaseEventData(eventSystem), ExecuteEvents.submitHandler);
        }

        private void StubProcessMove(EventSystem eventSystem)
        {
            Vector2 vector = m_MoveAction.action.ReadValue<Vector2>();
            MoveDirection dir = MoveDirection.None;
            if (vector.magnitude >= 0.5f)
            {
                if (System.Math.Abs(vector.x) > System.Math.Abs(vector.y))
                    dir = vector.x > 0 ? MoveDirection.Right : MoveDirection.Left;
                else
                    dir = vector.y > 0 ? MoveDirection.Up : MoveDirection.Down;
            }

            float now = Time.unscaledTime;
            bool send = false;
            if (dir != MoveDirection.None && dir != m_LastMoveDir)
            {
                send = true;
                m_NextMoveTime = now + MoveRepeatDelay;
            }
            else if (dir != MoveDirection.None && now >= m_NextMoveTime - 0.0001f)
            {
                send = true;
                m_NextMoveTime = now + MoveRepeatRate;
            }
            m_LastMoveDir = dir;

            GameObject selected = eventSystem.currentSelectedGameObject;
            if (send && selected != null)
                ExecuteEvents.Execute(selected, new AxisEventData(eventSystem) { moveDir = dir }, ExecuteEvents.moveHandler);
        }
    }
}
