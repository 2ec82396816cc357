// Stand-in for UnityEngine.InputSystem.DualShock.DualShockGamepad (Input System package): a
// PlayStation pad, a Gamepad whose controls carry the PlayStation names (Cross, Circle, ...).
namespace UnityEngine.InputSystem.DualShock
{
    public class DualShockGamepad : Gamepad
    {
        internal DualShockGamepad() : base("DualShock4GamepadHID", "PS4 Controller")
        {
            string[,] names =
            {
                { "buttonSouth", "Cross" }, { "buttonEast", "Circle" }, { "buttonWest", "Square" },
                { "buttonNorth", "Triangle" }, { "start", "Options" }, { "select", "Share" },
                { "leftShoulder", "L1" }, { "rightShoulder", "R1" }, { "leftTrigger", "L2" },
                { "rightTrigger", "R2" }, { "leftStickPress", "L3" }, { "rightStickPress", "R3" }
            };
            for (int i = 0; i < names.GetLength(0); i++)
                StubFindControl(names[i, 0]).displayName = names[i, 1];
        }
    }
}
