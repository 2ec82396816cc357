// Stand-in for UnityEngine.InputSystem.InputActionSetupExtensions (Input System package): builds
// assets, maps, actions and bindings in code.
namespace UnityEngine.InputSystem
{
    public static class InputActionSetupExtensions
    {
        public static InputActionMap AddActionMap(this InputActionAsset asset, string name)
        {
            var map = new InputActionMap(name);
            asset.m_ActionMaps.Add(map);
            return map;
        }

        public static InputAction AddAction(this InputActionMap map, string name, InputActionType type = default, string binding = null)
        {
            var action = new InputAction(name, type, binding);
            map.m_Actions.Add(action);
            return action;
        }

        public static BindingSyntax AddBinding(this InputAction action, string path)
        {
            action.m_Bindings.Add(new InputBinding { path = path });
            return new BindingSyntax();
        }

        // Only "2DVector" composites are read (parts Up, Down, Left, Right).
        public static CompositeSyntax AddCompositeBinding(this InputAction action, string composite)
        {
            action.m_Bindings.Add(new InputBinding { path = composite, isComposite = true });
            return new CompositeSyntax(action);
        }

        /// <summary>
        /// Empty here, so interactions, processors and groups cannot be chained as with the Input
        /// System's BindingSyntax.
        /// </summary>
        public struct BindingSyntax
        {
        }

        public struct CompositeSyntax
        {
            private readonly InputAction m_Action;

            internal CompositeSyntax(InputAction action) { m_Action = action; }

            public CompositeSyntax With(string name, string binding)
            {
                m_Action.m_Bindings.Add(new InputBinding { path = binding, name = name, isPartOfComposite = true });
                return this;
            }
        }
    }
}
