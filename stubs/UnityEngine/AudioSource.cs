// Stand-in for UnityEngine.AudioSource (Unity engine): plays nothing; keeps play/pause state against the audio clock
// (AudioSettings.dspTime), so isPlaying and the positions behave as with real sound (pitch scales the playback speed).
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        // A sound under way: its clip, the dsp time its first sample played (or will play) and its volume factor.
        private sealed class Voice
        {
            public AudioClip clip;
            public double startDsp;
            public float volumeScale;
        }

        [SerializeField] private AudioClip audioClip;
        [SerializeField] private float sourceVolume = 1f;
        [SerializeField] private float sourcePitch = 1f;
        [SerializeField] private bool sourceLoop;
        [SerializeField] private bool sourcePlayOnAwake = true;

        private Voice main;                                         // the clip started by Play/PlayScheduled
        private readonly List<Voice> oneShotVoices = new List<Voice>(); // PlayOneShot sounds, over the main one
        private bool paused;
        private double pausedAtDsp;

        // Sources made by PlayClipAtPoint; their objects go when the clip has played.
        private static readonly List<AudioSource> pointSources = new List<AudioSource>();

        public AudioClip clip { get => audioClip; set => audioClip = value; }
        public float volume { get => sourceVolume; set => sourceVolume = Mathf.Clamp01(value); }
        public float pitch { get => sourcePitch; set => sourcePitch = value; }
        public bool loop { get => sourceLoop; set => sourceLoop = value; }
        public bool playOnAwake { get => sourcePlayOnAwake; set => sourcePlayOnAwake = value; }

        /// <summary>
        /// True while a sound of this source is heard: the played clip from its start (or scheduled) dsp time until it has
        /// played through (never, when looping), or a one-shot. False while paused.
        /// </summary>
        public bool isPlaying => !paused && (Sounds(main, sourceLoop) || oneShotVoices.Exists(v => Sounds(v, false)));

        public void Play()
        {
            PlayScheduled(AudioSettings.dspTime);
        }

        /// <summary>Plays the clip from its start at that dsp time (replacing what was playing; one-shots go on).</summary>
        public void PlayScheduled(double time)
        {
            if (paused) Resume();
            main = audioClip != null ? new Voice { clip = audioClip, startDsp = time, volumeScale = 1f } : null;
        }

        /// <summary>Plays the clip once over whatever this source plays, at volume x volumeScale.</summary>
        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
            oneShotVoices.RemoveAll(v => !Sounds(v, false));
            oneShotVoices.Add(new Voice { clip = clip, startDsp = Now, volumeScale = volumeScale });
        }

        public void Stop()
        {
            main = null;
            oneShotVoices.Clear();
            paused = false;
        }

        /// <summary>Holds every sound of this source where it is until UnPause.</summary>
        public void Pause()
        {
            if (paused) return;
            paused = true;
            pausedAtDsp = AudioSettings.dspTime;
        }

        public void UnPause()
        {
            if (paused) Resume();
        }

        private void Resume()
        {
            double held = AudioSettings.dspTime - pausedAtDsp;
            if (main != null) main.startDsp += held;
            foreach (Voice v in oneShotVoices) v.startDsp += held;
            paused = false;
        }

        private double Now => paused ? pausedAtDsp : AudioSettings.dspTime;

        private bool Sounds(Voice v, bool looping)
        {
            if (v == null || v.clip == null) return false;
            double position = (Now - v.startDsp) * sourcePitch;
            return position >= 0 && (looping || position < v.clip.length);
        }

        /// <summary>Plays the clip from a new object at that position, which is destroyed once the clip has played.</summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1f)
        {
            GameObject go = new GameObject("One shot audio");
            go.transform.position = position;
            AudioSource source = go.AddComponent<AudioSource>();
            source.clip = clip;
            source.volume = volume;
            source.Play();
            pointSources.Add(source);
        }

        internal override void StubOnEnable()
        {
            if (sourcePlayOnAwake && audioClip != null) Play();
        }

        internal override void StubOnDisable()
        {
            Stop();
        }

        /// <summary>The sounds heard from this source now: (clip, volume) pairs.</summary>
        internal void StubPlaying(List<(AudioSource source, AudioClip clip, float volume)> heard)
        {
            if (paused) return;
            if (Sounds(main, sourceLoop)) heard.Add((this, main.clip, sourceVolume));
            foreach (Voice v in oneShotVoices)
                if (Sounds(v, false)) heard.Add((this, v.clip, sourceVolume * v.volumeScale));
        }

        /// <summary>Called by AudioSettings.StubAdvance each frame: destroys the objects of finished PlayClipAtPoint sounds.</summary>
        internal static void StubEndPointSources()
        {
            for (int i = pointSources.Count - 1; i >= 0; i--)
            {
                AudioSource source = pointSources[i];
                if (source != null && (source.paused || source.isPlaying)) continue;
                if (source != null) Destroy(source.gameObject);
                pointSources.RemoveAt(i);
            }
        }

        internal static void StubReset()
        {
            pointSources.Clear();
        }
    }
}
