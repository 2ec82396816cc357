// Stand-in for UnityEngine.RuntimeAnimatorController (Unity engine): no state machine; a set of clips (states named after the
// clips) and an optional default clip played when the Animator is enabled.
namespace UnityEngine
{
    public class RuntimeAnimatorController : Object
    {
        internal AnimationClip[] clips = new AnimationClip[0];
        internal AnimationClip defaultClip;

        internal RuntimeAnimatorController() { }

        internal AnimationClip FindClip(string clipName)
        {
            foreach (AnimationClip clip in clips)
                if (clip != null && clip.name == clipName) return clip;
            return null;
        }
    }
}
