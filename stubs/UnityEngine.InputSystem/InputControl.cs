// Stand-in for UnityEngine.InputSystem.InputControl (Input System package): a named button or
// direction (dpad, stick) of a device; holds the pressed state the stand-in's hooks set.
namespace UnityEngine.InputSystem
{
    public class InputControl
    {
        // Path inside the device, e.g. "f", "buttonSouth", "dpad/up".
        internal readonly string m_LocalPath;
        internal bool m_IsDown;
        // Set for direction controls (dpad, leftStick): their value comes from these four buttons.
        internal InputControl m_Up, m_Down, m_Left, m_Right;

        internal InputControl(InputDevice device, string localPath, string displayName)
        {
            this.device = device ?? (InputDevice)this;
            m_LocalPath = localPath;
            int slash = localPath.LastIndexOf('/');
            name = slash < 0 ? localPath : localPath.Substring(slash + 1);
            this.displayName = displayName;
        }

        public string name { get; }
        public string displayName { get; internal set; }
        public InputDevice device { get; }
        public string path => this is InputDevice ? "/" + name : "/" + device.name + "/" + m_LocalPath;

        internal Vector2 StubReadVector()
        {
            if (m_Up == null) return Vector2.zero;
            return new Vector2(m_Right.StubReadMagnitude() - m_Left.StubReadMagnitude(),
                               m_Up.StubReadMagnitude() - m_Down.StubReadMagnitude());
        }

        internal float StubReadMagnitude() => m_Up != null ? StubReadVector().magnitude : (m_IsDown ? 1f : 0f);
    }
}
