// Stand-in for UnityEngine.AudioListener (Unity engine): only the global pause flag, which freezes AudioSettings.dspTime.
namespace UnityEngine
{
    public class AudioListener : Behaviour
    {
        /// <summary>While true the audio clock (AudioSettings.dspTime) and so every source's position stand still.</summary>
        public static bool pause { get; set; }
    }
}
