// Stand-in for UnityEngine.InputSystem.InputActionAsset (Input System package): action maps
// built in code (InputActionSetupExtensions.AddActionMap) instead of read from an .inputactions file.
using System;
using System.Collections.Generic;

namespace UnityEngine.InputSystem
{
    public class InputActionAsset : ScriptableObject
    {
        internal readonly List<InputActionMap> m_ActionMaps = new List<InputActionMap>();

        // "Navigate" or "UI/Navigate"; throws when there is no such action.
        public InputAction this[string actionNameOrId] =>
            FindAction(actionNameOrId) ?? throw new KeyNotFoundException("No action '" + actionNameOrId + "' in " + name);

        /// <summary>
        /// Matches names only, ignoring case, whereas the Input System also accepts an action's ID
        /// here.
        /// </summary>
        public InputAction FindAction(string actionNameOrId, bool throwIfNotFound = false)
        {
            int slash = actionNameOrId.IndexOf('/');
            foreach (var map in m_ActionMaps)
            {
                if (slash >= 0 && !string.Equals(map.name, actionNameOrId.Substring(0, slash), StringComparison.OrdinalIgnoreCase))
                    continue;
                var action = map.FindAction(actionNameOrId.Substring(slash + 1));
                if (action != null) return action;
            }
            if (throwIfNotFound)
                throw new ArgumentException("No action '" + actionNameOrId + "' in " + name, nameof(actionNameOrId));
            return null;
        }

        /// <summary>
        /// Names only, ignoring case, whereas the Input System also matches a map's ID.
        /// </summary>
        public InputActionMap FindActionMap(string nameOrId, bool throwIfNotFound = false)
        {
            foreach (var map in m_ActionMaps)
                if (string.Equals(map.name, nameOrId, StringComparison.OrdinalIgnoreCase))
                    return map;
            if (throwIfNotFound)
                throw new ArgumentException("No action map '" + nameOrId + "' in " + name, nameof(nameOrId));
            return null;
        }

        public void Enable()
        {
            foreach (var map in m_ActionMaps) map.Enable();
        }

        public void Disable()
        {
            foreach (var map in m_ActionMaps) map.Disable();
        }
    }
}
