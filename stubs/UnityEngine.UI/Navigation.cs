// Stand-in for UnityEngine.UI.Navigation (Unity UI package): how a Selectable finds its neighbours.
using System;

namespace UnityEngine.UI
{
    [Serializable]
    public struct Navigation
    {
        public enum Mode
        {
            None = 0,
            Automatic = 3,
            Explicit = 4
        }

        public Mode mode;
        public Selectable selectOnUp;
        public Selectable selectOnDown;
        public Selectable selectOnLeft;
        public Selectable selectOnRight;
    }
}
