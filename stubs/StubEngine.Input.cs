// The Input System stand-in's own hooks (not Unity API): the host's keyboard and pad. Key and
// button names are the Input System's control names, as in binding paths after <Keyboard>/ or
// <Gamepad>/: f, j, space, enter, escape, upArrow, ...; buttonSouth, buttonEast, start, dpad/up, ...
using UnityEngine.InputSystem;

namespace UnityEngine
{
    public static partial class StubEngine
    {
        // Takes effect at the start of the next frame. A pad button with no pad connected does nothing.
        public static void KeyDown(string key) => InputSystem.InputSystem.StubQueue(key, true);

        public static void KeyUp(string key) => InputSystem.InputSystem.StubQueue(key, false);

        // Down in the next frame, up in the one after.
        public static void Press(string key)
        {
            KeyDown(key);
            KeyUp(key);
        }

        // Connects a PlayStation pad: it becomes Gamepad.current and onDeviceChange reports it Added.
        public static void ConnectGamepad() => InputSystem.InputSystem.StubConnectGamepad();

        // The current pad's motor speeds (0, 0 with no pad).
        public static (float low, float high) GamepadMotors =>
            Gamepad.current == null ? (0f, 0f) : (Gamepad.current.m_LowMotor, Gamepad.current.m_HighMotor);
    }
}
