// Stand-in for UnityEngine.YieldInstruction, WaitForSeconds and WaitForSecondsRealtime (Unity engine):
// values a coroutine yields; the stand-in loop reads them.
namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    // Waits the given seconds of scaled time.
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    // Waits the given seconds of unscaled time.
    public class WaitForSecondsRealtime
    {
        internal readonly float seconds;

        public WaitForSecondsRealtime(float time) { seconds = time; }
    }
}
