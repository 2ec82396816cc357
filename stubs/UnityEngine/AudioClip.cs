// Stand-in for UnityEngine.AudioClip (Unity engine): a silent clip that only knows its name and length.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        private float clipLength;

        private AudioClip() { }

        /// <summary>Length in seconds (samples / frequency).</summary>
        public float length => clipLength;

        /// <summary>Makes a clip of lengthSamples samples at frequency Hz; no sample data is kept (silence).</summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            AudioClip clip = new AudioClip();
            clip.name = name;
            clip.clipLength = lengthSamples / (float)frequency;
            return clip;
        }
    }
}
