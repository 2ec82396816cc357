// Stand-in for UnityEngine.Component (Unity engine): belongs to a GameObject, forwards the component look-ups.
namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject stubOwner;

        // Lifecycle bookkeeping used by the stand-in loop.
        internal bool stubAwoken;
        internal bool stubEnabled;   // OnEnable delivered and OnDisable not yet
        internal bool stubStarted;

        public GameObject gameObject
        {
            get => stubOwner;
            internal set => stubOwner = value;
        }

        public Transform transform => stubOwner.transform;

        public override string name
        {
            get => stubOwner != null ? stubOwner.name : base.name;
            set { if (stubOwner != null) stubOwner.name = value; else base.name = value; }
        }

        public T GetComponent<T>() => stubOwner.GetComponent<T>();
        public T[] GetComponents<T>() => stubOwner.GetComponents<T>();
        public bool TryGetComponent<T>(out T component) => stubOwner.TryGetComponent(out component);
        public T GetComponentInChildren<T>() => stubOwner.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => stubOwner.GetComponentsInChildren<T>();

        // Stand-in plumbing: stand-in base classes override these to run their own part of a message
        // whatever a game subclass declares. Called just before the matching message.
        internal virtual void StubAwake() { }
        internal virtual void StubOnEnable() { }
        internal virtual void StubOnDisable() { }
        internal virtual void StubOnDestroy() { }
    }
}
