// Stand-in for UnityEngine.UI.Toggle (Unity UI package): an on/off switch; click or submit flips it, and a change
// invokes onValueChanged.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Toggle : Selectable, IPointerClickHandler, ISubmitHandler
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        public ToggleEvent onValueChanged = new ToggleEvent();

        [SerializeField] private bool m_IsOn;

        public bool isOn
        {
            get => m_IsOn;
            set
            {
                if (m_IsOn == value) return;
                m_IsOn = value;
                onValueChanged.Invoke(m_IsOn);
            }
        }

        private void Flip()
        {
            if (!isActiveAndEnabled || !StubIsInteractable()) return;
            isOn = !isOn;
        }

        /// <summary>
        /// Any pointer button flips it here, while Unity's Toggle reacts only to the left one.
        /// </summary>
        public virtual void OnPointerClick(PointerEventData eventData) => Flip();

        public virtual void OnSubmit(BaseEventData eventData) => Flip();
    }
}
