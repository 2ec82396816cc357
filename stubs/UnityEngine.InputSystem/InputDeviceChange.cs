// Stand-in for UnityEngine.InputSystem.InputDeviceChange (Input System package): the kind of
// change InputSystem.onDeviceChange reports (only connecting happens here).
namespace UnityEngine.InputSystem
{
    public enum InputDeviceChange
    {
        Added
    }
}
