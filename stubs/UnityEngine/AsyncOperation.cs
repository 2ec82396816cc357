// Stand-in for UnityEngine.AsyncOperation (Unity engine): a scene load or unload the loop performs at the next frame.
namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal bool done;

        internal AsyncOperation() { }

        public bool isDone => done;
    }
}
