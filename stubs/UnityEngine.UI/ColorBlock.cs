// Stand-in for UnityEngine.UI.ColorBlock (Unity UI package): the tints of a Selectable's states.
using System;

namespace UnityEngine.UI
{
    [Serializable]
    public struct ColorBlock
    {
        public Color normalColor;
        public Color selectedColor;
    }
}
