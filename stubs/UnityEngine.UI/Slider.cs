// Stand-in for UnityEngine.UI.Slider (Unity UI package): a left-to-right value kept between minValue and maxValue;
// a change invokes onValueChanged, and left/right moves step it by a tenth of the range.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Slider : Selectable
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float>
        {
        }

        [SerializeField] private RectTransform m_FillRect;
        [SerializeField] private float m_MinValue;
        [SerializeField] private float m_MaxValue = 1f;
        [SerializeField] private float m_Value;
        [SerializeField] private SliderEvent m_OnValueChanged = new SliderEvent();

        public RectTransform fillRect
        {
            get => m_FillRect;
            set => m_FillRect = value;
        }

        /// <summary>Changing a bound clamps the value again (invoking onValueChanged if it moves).</summary>
        public float minValue
        {
            get => m_MinValue;
            set
            {
                if (m_MinValue == value) return;
                m_MinValue = value;
                Set(m_Value);
            }
        }

        public float maxValue
        {
            get => m_MaxValue;
            set
            {
                if (m_MaxValue == value) return;
                m_MaxValue = value;
                Set(m_Value);
            }
        }

        public virtual float value
        {
            get => m_Value;
            set => Set(value);
        }

        public SliderEvent onValueChanged
        {
            get => m_OnValueChanged;
            set => m_OnValueChanged = value;
        }

        private void Set(float input)
        {
            float newValue = Mathf.Clamp(input, m_MinValue, m_MaxValue);
            if (m_Value == newValue) return;
            m_Value = newValue;
            m_OnValueChanged.Invoke(newValue);
        }

        // With automatic navigation left and right belong to the slider's own axis.
        public override Selectable FindSelectableOnLeft() =>
            navigation.mode == Navigation.Mode.Automatic ? null : base.FindSelectableOnLeft();

        public override Selectable FindSelectableOnRight() =>
            navigation.mode == Navigation.Mode.Automatic ? null : base.FindSelectableOnRight();

        /// <summary>Left/right with no neighbour that way change the value by a tenth of the range; other moves navigate.</summary>
        public override void OnMove(AxisEventData eventData)
        {
            if (!isActiveAndEnabled || !StubIsInteractable())
            {
                base.OnMove(eventData);
                return;
            }
            float step = (m_MaxValue - m_MinValue) * 0.1f;
            if (eventData.moveDir == MoveDirection.Left && FindSelectableOnLeft() == null)
                Set(value - step);
            else if (eventData.moveDir == MoveDirection.Right && FindSelectableOnRight() == null)
                Set(value + step);
            else
                base.OnMove(eventData);
        }
    }
}
