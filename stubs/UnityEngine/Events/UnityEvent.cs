// Stand-in for UnityEngine.Events.UnityEvent (Unity engine): a list of listeners called by Invoke.
using System;

namespace UnityEngine.Events
{
    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => StubAdd(call);

        public void Invoke()
        {
            foreach (Delegate listener in StubListeners(typeof(UnityAction), Type.EmptyTypes))
                ((UnityAction)listener)();
        }
    }
}
