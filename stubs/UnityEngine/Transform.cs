// Stand-in for UnityEngine.Transform (Unity engine): hierarchy and local/world position, rotation and scale.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        internal Vector3 localPos = Vector3.zero;
        internal Quaternion localRot = Quaternion.identity;
        internal Vector3 localScl = Vector3.one;

        internal Transform() { }

        public Transform parent
        {
            get => parentTransform;
            set => SetParent(value, true);
        }

        internal Transform root
        {
            get
            {
                Transform t = this;
                while (t.parentTransform != null) t = t.parentTransform;
                return t;
            }
        }

        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        // foreach (Transform child in transform): a snapshot, so destroying or moving children while looping is safe.
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        public void SetAsLastSibling()
        {
            List<Transform> list = parentTransform != null ? parentTransform.children : null;
            // A root object (no parent) is left where it is in this stub, unlike Unity, which
            // moves it to the end of its scene's root order.
            if (list == null) return;
            list.Remove(this);
            list.Add(this);
        }

        public Vector3 localPosition
        {
            get => localPos;
            set => localPos = value;
        }

        public Quaternion localRotation
        {
            get => localRot;
            set => localRot = value;
        }

        public Vector3 localScale
        {
            get => localScl;
            set => localScl = value;
        }

        /// <summary>
        /// Multiplies local scales axis by axis up the parent chain and ignores rotation, unlike
        /// Unity's lossyScale, which can differ once a parent is rotated.
        /// </summary>
        internal Vector3 LossyScale => parentTransform == null ? localScl : Vector3.Scale(parentTransform.LossyScale, localScl);

        public Vector3 position
        {
            get => parentTransform == null ? localPos : parentTransform.LocalToWorld(localPos);
            set => localPos = parentTransform == null ? value : parentTransform.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parentTransform == null ? localRot : parentTransform.rotation * localRot;
            set => localRot = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
        }

        internal Vector3 LocalToWorld(Vector3 p) => position + rotation * Vector3.Scale(LossyScale, p);

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 local = Quaternion.Inverse(rotation) * (p - position);
            Vector3 s = LossyScale;
            return new Vector3(Div(local.x, s.x), Div(local.y, s.y), Div(local.z, s.z));
        }

        static float Div(float a, float b) => b == 0f ? 0f : a / b;

        // Moves along the object's own axes (Space.Self).
        public void Translate(Vector3 translation)
        {
            position += rotation * translation;
        }

        public void SetParent(Transform p) => SetParent(p, true);

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == parentTransform) return;
            for (Transform t = p; t != null; t = t.parentTransform)
                if (t == this) return;   // would make a loop

            Vector3 wp = position;
            Quaternion wr = rotation;
            Vector3 ws = LossyScale;
            GameObject go = gameObject;
            bool wasActive = go.activeInHierarchy;
            GameObject oldRoot = root.gameObject;

            if (parentTransform != null) parentTransform.children.Remove(this);
            else go.stubScene?.roots.Remove(go);

            parentTransform = p;
            if (p != null)
            {
                p.children.Add(this);
                go.stubScene = null;
                go.isPrefab = false;
            }
            else
            {
                // Becomes a root of the scene its old root was in (a part of a prefab stays outside every scene).
                go.isPrefab = oldRoot.isPrefab;
                go.stubScene = oldRoot.isPrefab ? null : oldRoot.stubScene;
                go.stubScene?.roots.Add(go);
            }

            if (worldPositionStays)
            {
                position = wp;
                rotation = wr;
                Vector3 ps = p == null ? Vector3.one : p.LossyScale;
                localScl = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
            }

            bool nowActive = go.activeInHierarchy;
            if (wasActive && !nowActive) StubRuntime.Deactivate(go);
            else if (!wasActive && nowActive) StubRuntime.Activate(go);
        }

        // Copies the local values (used by Instantiate and when a RectTransform replaces a Transform).
        internal virtual void CopyFrom(Transform other)
        {
            localPos = other.localPos;
            localRot = other.localRot;
            localScl = other.localScl;
        }
    }
}
