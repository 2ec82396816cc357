// Stand-in for UnityEngine.InputSystem.InputActionMap (Input System package): a named set of
// actions enabled and disabled together.
using System;
using System.Collections.Generic;

namespace UnityEngine.InputSystem
{
    public sealed class InputActionMap
    {
        internal readonly List<InputAction> m_Actions = new List<InputAction>();

        public InputActionMap(string name = null) { this.name = name; }

        public string name { get; }

        /// <summary>
        /// Names only, ignoring case, whereas the Input System also matches an action's ID.
        /// </summary>
        public InputAction FindAction(string actionNameOrId, bool throwIfNotFound = false)
        {
            foreach (var action in m_Actions)
                if (string.Equals(action.name, actionNameOrId, StringComparison.OrdinalIgnoreCase))
                    return action;
            if (throwIfNotFound)
                throw new ArgumentException("No action '" + actionNameOrId + "' in map '" + name + "'", nameof(actionNameOrId));
            return null;
        }

        public void Enable()
        {
            foreach (var action in m_Actions) action.Enable();
        }

        public void Disable()
        {
            foreach (var action in m_Actions) action.Disable();
        }
    }
}
