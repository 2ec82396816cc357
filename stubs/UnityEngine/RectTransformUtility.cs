// Stand-in for UnityEngine.RectTransformUtility (Unity engine): bounds of RectTransforms in another one's space.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class RectTransformUtility
    {
        // The box around the rects of child and its active descendants, in root's local space.
        public static Bounds CalculateRelativeRectTransformBounds(Transform root, Transform child)
        {
            RectTransform[] rects = child.GetComponentsInChildren<RectTransform>();
            if (rects.Length == 0) return new Bounds(Vector3.zero, Vector3.zero);

            bool first = true;
            var bounds = new Bounds();
            foreach (RectTransform rt in rects)
            {
                Rect r = rt.rect;
                var corners = new List<Vector3>
                {
                    new Vector3(r.xMin, r.yMin, 0f), new Vector3(r.xMin, r.yMax, 0f),
                    new Vector3(r.xMax, r.yMin, 0f), new Vector3(r.xMax, r.yMax, 0f),
                };
                foreach (Vector3 c in corners)
                {
                    Vector3 p = root.InverseTransformPoint(rt.LocalToWorld(c));
                    if (first) { bounds = new Bounds(p, Vector3.zero); first = false; }
                    else bounds.Encapsulate(p);
                }
            }
            return bounds;
        }
    }
}
