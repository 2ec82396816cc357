// Stand-in for UnityEngine.Coroutine (Unity engine): a running coroutine; yielding it waits for its end.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour stubOwner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        internal int lastFrame = -1;    // frame of its last step (a coroutine resumes at most once a frame)
        internal object waitingFor;     // what the last yield returned
        internal double resumeAt;       // for WaitForSeconds (scaled) and WaitForSecondsRealtime (unscaled)

        internal Coroutine() { }
    }
}
