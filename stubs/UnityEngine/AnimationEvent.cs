// Stand-in for UnityEngine.AnimationEvent (Unity engine): a named call placed at a time in an AnimationClip.
namespace UnityEngine
{
    public sealed class AnimationEvent
    {
        /// <summary>Seconds from the clip's start.</summary>
        public float time { get; set; }

        /// <summary>The method called on every component of the animated GameObject that has it.</summary>
        public string functionName { get; set; }
    }
}
