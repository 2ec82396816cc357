// Stand-in for UnityEngine.AnimationClip (Unity engine): no curves, only a name, a length and its animation events.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AnimationClip : Object
    {
        internal float clipLength;
        internal readonly List<AnimationEvent> clipEvents = new List<AnimationEvent>();

        /// <summary>Seconds.</summary>
        public float length => clipLength;
    }
}
