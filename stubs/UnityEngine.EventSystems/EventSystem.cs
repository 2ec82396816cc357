// Stand-in for UnityEngine.EventSystems.EventSystem (Unity UI package): holds the current UI selection and tells
// the old and new selected objects about a change.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        private static readonly List<EventSystem> enabledSystems = new List<EventSystem>();

        /// <summary>The most recently enabled event system that is still enabled.</summary>
        public static EventSystem current { get; private set; }

        private GameObject m_CurrentSelected;
        private bool m_SelectionGuard;

        public GameObject currentSelectedGameObject => m_CurrentSelected;

        internal bool alreadySelecting => m_SelectionGuard;

        /// <summary>Sends IDeselectHandler to the old selection and ISelectHandler to the new one.</summary>
        public void SetSelectedGameObject(GameObject selected)
        {
            if (m_SelectionGuard)
            {
                Debug.LogError("Attempting to select " + (selected != null ? selected.name : "null") + " while already selecting an object.");
                return;
            }
            m_SelectionGuard = true;
            try
            {
                if (selected == m_CurrentSelected) return;
                var data = new BaseEventData(this);
                ExecuteEvents.Execute(m_CurrentSelected, data, ExecuteEvents.deselectHandler);
                m_CurrentSelected = selected;
                ExecuteEvents.Execute(m_CurrentSelected, data, ExecuteEvents.selectHandler);
            }
            finally
            {
                m_SelectionGuard = false;
            }
        }

        internal override void StubOnEnable()
        {
            enabledSystems.Remove(this);
            enabledSystems.Add(this);
            current = this;
        }

        internal override void StubOnDisable()
        {
            enabledSystems.Remove(this);
            if (ReferenceEquals(current, this))
                current = enabledSystems.Count > 0 ? enabledSystems[enabledSystems.Count - 1] : null;
        }

        /// <summary>Forgets every event system (the engine reset).</summary>
        internal static void StubReset()
        {
            enabledSystems.Clear();
            current = null;
        }
    }
}
