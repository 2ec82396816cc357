// Stand-in for UnityEngine.InputSystem.Gamepad (Input System package): a pad whose buttons are
// pressed through the stand-in's hooks; motor speeds are only kept.
namespace UnityEngine.InputSystem
{
    public class Gamepad : InputDevice
    {
        internal static readonly string[] StubButtonNames =
        {
            "buttonSouth", "buttonEast", "buttonWest", "buttonNorth", "start", "select",
            "leftShoulder", "rightShoulder", "leftTrigger", "rightTrigger", "leftStickPress", "rightStickPress"
        };
        internal static readonly string[] StubDirectionNames = { "dpad", "leftStick", "rightStick" };

        public static Gamepad current { get; internal set; }

        internal float m_LowMotor, m_HighMotor;

        internal Gamepad(string name, string displayName) : base(name, displayName)
        {
            foreach (var button in StubButtonNames) StubAddButton(button);
            foreach (var direction in StubDirectionNames) StubAddDirection(direction);
        }

        /// <summary>
        /// The speeds are only kept for StubEngine.GamepadMotors, whereas the Input System's
        /// Gamepad sends them to the device as a haptics command.
        /// </summary>
        public void SetMotorSpeeds(float lowFrequency, float highFrequency)
        {
            m_LowMotor = lowFrequency;
            m_HighMotor = highFrequency;
        }
    }
}
