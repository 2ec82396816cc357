// Stand-in for UnityEngine.Events.UnityEvent<T0> (Unity engine): a list of one-argument listeners called by Invoke.
using System;

namespace UnityEngine.Events
{
    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => StubAdd(call);

        public void Invoke(T0 arg0)
        {
            foreach (Delegate listener in StubListeners(typeof(UnityAction<T0>), new[] { typeof(T0) }))
                ((UnityAction<T0>)listener)(arg0);
        }
    }
}
