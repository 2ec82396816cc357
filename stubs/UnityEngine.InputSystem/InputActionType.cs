// Stand-in for UnityEngine.InputSystem.InputActionType (Input System package): Value actions
// report every change of their value, Button actions their presses.
namespace UnityEngine.InputSystem
{
    public enum InputActionType
    {
        Value,
        Button
    }
}
