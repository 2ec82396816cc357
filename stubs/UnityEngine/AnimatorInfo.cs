// Stand-in for UnityEngine.AnimatorClipInfo and UnityEngine.AnimatorStateInfo (Unity engine): what an Animator's layer plays.
namespace UnityEngine
{
    public struct AnimatorClipInfo
    {
        internal AnimatorClipInfo(AnimationClip playing) { clip = playing; }

        public AnimationClip clip { get; }
    }

    public struct AnimatorStateInfo
    {
        internal AnimatorStateInfo(float normalized) { normalizedTime = normalized; }

        public float normalizedTime { get; }
    }
}
