// The stand-in's own hooks for the media area (animation clips, animator controllers, audio mixers, what is heard) — not Unity API.
// Unity keeps these as asset files; the host builds them in code through these. Silent audio clips need no hook:
// use Unity's AudioClip.Create(name, lengthSamples, channels, frequency, stream).
using System.Collections.Generic;
using UnityEngine.Audio;

namespace UnityEngine
{
    public static partial class StubEngine
    {
        /// <summary>A clip of that name and length (seconds) with its animation events (time, functionName).</summary>
        public static AnimationClip CreateAnimationClip(string name, float length, params AnimationEvent[] events)
        {
            AnimationClip clip = new AnimationClip();
            clip.name = name;
            clip.clipLength = length;
            clip.clipEvents.AddRange(events);
            return clip;
        }

        /// <summary>
        /// A controller whose states are its clips, by name: a trigger or Animator.Play(state) plays the clip of that name.
        /// defaultClip (may be null, need not be among clips) plays each time the Animator is enabled.
        /// </summary>
        public static RuntimeAnimatorController CreateAnimatorController(string name, AnimationClip defaultClip, params AnimationClip[] clips)
        {
            RuntimeAnimatorController controller = new RuntimeAnimatorController();
            controller.name = name;
            controller.defaultClip = defaultClip;
            controller.clips = clips;
            return controller;
        }

        /// <summary>A mixer with those exposed parameters, each at 0 dB.</summary>
        public static AudioMixer CreateAudioMixer(string name, params string[] exposedParameters)
        {
            return new AudioMixer(name, exposedParameters);
        }

        /// <summary>
        /// What is heard now: each playing sound of every live AudioSource (its clip, or a PlayOneShot clip) with its volume.
        /// Unity has no such list; AudioSource.isPlaying alone does not name one-shot clips.
        /// </summary>
        public static List<(AudioSource source, AudioClip clip, float volume)> PlayingAudio()
        {
            List<(AudioSource source, AudioClip clip, float volume)> heard = new List<(AudioSource source, AudioClip clip, float volume)>();
            foreach (AudioSource source in Object.FindObjectsByType<AudioSource>(FindObjectsSortMode.None))
                source.StubPlaying(heard);
            return heard;
        }
    }
}
