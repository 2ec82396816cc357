// Stand-in for UnityEngine.Object (Unity engine): names, "destroyed == null", Instantiate (deep clone),
// deferred Destroy, DontDestroyOnLoad and the Find functions over the loaded scenes.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum FindObjectsSortMode { None }

    public class Object
    {
        static int nextId = 1;

        internal readonly int instanceId = nextId++;
        internal bool stubDestroyed;
        internal bool stubDestroyPending;
        string objectName = "";

        public virtual string name
        {
            get => objectName;
            set => objectName = value ?? "";
        }

        // A destroyed object compares equal to null, as in Unity.
        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.stubDestroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object o) => !IsNull(o);

        public override bool Equals(object other) => other is Object o ? this == o : (other == null && IsNull(this));
        public override int GetHashCode() => instanceId;

        public static T Instantiate<T>(T original) where T : Object =>
            (T)StubClone.Instantiate(original, null, false, Vector3.zero, Quaternion.identity);

        public static T Instantiate<T>(T original, Transform parent) where T : Object =>
            (T)StubClone.Instantiate(original, parent, false, Vector3.zero, Quaternion.identity);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            (T)StubClone.Instantiate(original, null, true, position, rotation);

        // Takes effect at the end of the frame.
        public static void Destroy(Object obj)
        {
            if (IsNull(obj) || obj.stubDestroyPending) return;
            obj.stubDestroyPending = true;
            StubRuntime.pendingDestroys.Add(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (IsNull(go)) return;
            go = go.transform.root.gameObject;
            go.MoveToScene(StubRuntime.DontDestroyScene);
        }

        public static T[] FindObjectsByType<T>(FindObjectsSortMode sortMode) where T : Object
        {
            var found = new List<T>();
            foreach (GameObject go in StubRuntime.LiveLoadedObjects())
            {
                if (!go.activeInHierarchy) continue;
                // Only components are searched, so FindObjectsByType<GameObject> returns an empty
                // array here, whereas Unity returns the active GameObjects.
                foreach (Component c in go.components)
                    if (c is T t && !c.stubDestroyed) found.Add(t);
            }
            return found.ToArray();
        }

        public static T FindAnyObjectByType<T>() where T : Object
        {
            T[] all = FindObjectsByType<T>(FindObjectsSortMode.None);
            return all.Length > 0 ? all[0] : null;
        }
    }
}
