// Stand-in for UnityEngine.AudioSettings (Unity engine): the audio (DSP) clock, driven by the stand-in's frame loop.
namespace UnityEngine
{
    public sealed class AudioSettings
    {
        private static double clock;

        /// <summary>Seconds of audio time: runs with unscaled time, stands still while AudioListener.pause is set.</summary>
        public static double dspTime => clock;

        /// <summary>Called by the frame loop with the frame's unscaled time.</summary>
        internal static void StubAdvance(double unscaledDeltaTime)
        {
            if (!AudioListener.pause) clock += unscaledDeltaTime;
            AudioSource.StubEndPointSources();
        }

        internal static void StubReset()
        {
            clock = 0;
            AudioListener.pause = false;
            AudioSource.StubReset();
        }
    }
}
