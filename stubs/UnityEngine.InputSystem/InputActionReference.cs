// Stand-in for UnityEngine.InputSystem.InputActionReference (Input System package): an asset
// pointing at one action; the host makes them with Create.
namespace UnityEngine.InputSystem
{
    public class InputActionReference : ScriptableObject
    {
        public InputAction action { get; private set; }

        public static InputActionReference Create(InputAction action)
        {
            var reference = CreateInstance<InputActionReference>();
            reference.action = action;
            reference.name = action?.name;
            return reference;
        }
    }
}
