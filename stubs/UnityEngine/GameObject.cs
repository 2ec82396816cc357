// Stand-in for UnityEngine.GameObject (Unity engine): components, activation with lifecycle messages, tag, scene.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal StubScene stubScene;   // scene of a root object (children use their root's)
        internal bool isPrefab;          // prefab roots: outside every scene, never woken
        bool active = true;
        Transform transformComponent;

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            bool rect = Array.IndexOf(components, typeof(RectTransform)) >= 0;
            transformComponent = rect ? new RectTransform() : new Transform();
            Attach(transformComponent);
            stubScene = StubRuntime.SceneForNewObjects();
            stubScene?.roots.Add(this);
            StubRuntime.allObjects.Add(this);
            foreach (Type t in components)
                if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
        }

        public Transform transform => transformComponent;

        /// <summary>
        /// Any string is accepted here as a tag, while Unity throws a UnityException when the tag
        /// is not defined in the project's tag list.
        /// </summary>
        public string tag { get; set; } = "Untagged";

        internal StubScene RootScene => transform.root.gameObject.stubScene;
        internal bool IsPrefabPart => transform.root.gameObject.isPrefab;

        public bool activeSelf => active;

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                    if (!t.gameObject.active) return false;
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool wasActive = activeInHierarchy;
            active = value;
            bool nowActive = activeInHierarchy;
            if (wasActive == nowActive) return;
            if (nowActive) StubRuntime.Activate(this);
            else StubRuntime.Deactivate(this);
        }

        internal void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
        }

        // Used when moving a root into another scene (DontDestroyOnLoad).
        internal void MoveToScene(StubScene target)
        {
            if (transform.parent != null) return;
            stubScene?.roots.Remove(this);
            stubScene = target;
            target?.roots.Add(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType)
        {
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                // A RectTransform replaces the plain Transform (as Unity does for UI objects).
                if (componentType == typeof(RectTransform) && !(transformComponent is RectTransform))
                    ReplaceTransform(new RectTransform());
                return transformComponent;
            }
            foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                if (req.type != null && GetComponent(req.type) == null) AddComponent(req.type);
            var c = (Component)Activator.CreateInstance(componentType, true);
            StubClone.FillSerializedDefaults(c);
            Attach(c);
            StubRuntime.allComponents.Add(c);
            StubRuntime.WakeAdded(c);
            return c;
        }

        void ReplaceTransform(Transform replacement)
        {
            Transform old = transformComponent;
            replacement.CopyFrom(old);
            replacement.parentTransform = old.parentTransform;
            if (old.parentTransform != null)
                old.parentTransform.children[old.parentTransform.children.IndexOf(old)] = replacement;
            foreach (Transform child in old.children)
            {
                child.parentTransform = replacement;
                replacement.children.Add(child);
            }
            components[components.IndexOf(old)] = replacement;
            replacement.gameObject = this;
            transformComponent = replacement;
            old.stubDestroyed = true;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T t && !c.stubDestroyed) return t;
            return default;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (type.IsInstanceOfType(c) && !c.stubDestroyed) return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (Component c in components)
                if (c is T t && !c.stubDestroyed) list.Add(t);
            return list.ToArray();
        }

        public bool TryGetComponent<T>(out T component)
        {
            component = GetComponent<T>();
            return component != null;
        }

        public T GetComponentInChildren<T>()
        {
            T[] all = GetComponentsInChildren<T>();
            return all.Length > 0 ? all[0] : default;
        }

        public T[] GetComponentsInChildren<T>()
        {
            var list = new List<T>();
            Collect(transform, list);
            return list.ToArray();
        }

        static void Collect<T>(Transform t, List<T> list)
        {
            GameObject go = t.gameObject;
            if (!go.activeInHierarchy) return;
            foreach (Component c in go.components)
                if (c is T x && !c.stubDestroyed) list.Add(x);
            for (int i = 0; i < t.childCount; i++) Collect(t.GetChild(i), list);
        }
    }
}
