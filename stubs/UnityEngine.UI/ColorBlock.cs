// Stand-in for UnityEngine.UI.ColorBlock (Unity UI package): the tints of a Selectable's states.
using System;

namespace UnityEngine.UI
{
    [Serializable]
    public struct ColorBlock
    {
        [SerializeField] private Color m_NormalColor;
        [SerializeField] private Color m_SelectedColor;

        public Color normalColor
        {
            get => m_NormalColor;
            set => m_NormalColor = value;
        }

        public Color selectedColor
        {
            get => m_SelectedColor;
            set => m_SelectedColor = value;
        }
    }
}
