// Stand-in for UnityEngine.RectTransform (Unity engine): a Transform with a size; no layout engine
// (anchoredPosition is the local x/y, rect comes from sizeDelta around the pivot).
namespace UnityEngine
{
    public sealed class RectTransform : Transform
    {
        public enum Axis { Horizontal, Vertical }

        internal Vector2 size = new Vector2(100f, 100f);
        internal Vector2 pivotPoint = new Vector2(0.5f, 0.5f);

        internal RectTransform() { }

        public Vector2 anchoredPosition
        {
            get => new Vector2(localPos.x, localPos.y);
            set => localPos = new Vector3(value.x, value.y, localPos.z);
        }

        public Vector2 sizeDelta
        {
            get => size;
            set => size = value;
        }

        public Rect rect => new Rect(-pivotPoint.x * size.x, -pivotPoint.y * size.y, size.x, size.y);

        public void SetSizeWithCurrentAnchors(Axis axis, float value)
        {
            if (axis == Axis.Horizontal) size.x = value;
            else size.y = value;
        }

        internal override void CopyFrom(Transform other)
        {
            base.CopyFrom(other);
            if (other is RectTransform r)
            {
                size = r.size;
                pivotPoint = r.pivotPoint;
            }
        }
    }
}
