// Stand-in for UnityEngine.UI.VerticalLayoutGroup (Unity UI package): after each frame's updates it stacks its
// active children top-down by their heights (centre pivots, from the top edge, no spacing); preferredHeight is
// their total, which a ContentSizeFitter reads.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class VerticalLayoutGroup : UIBehaviour
    {
        public virtual float preferredHeight { get; private set; }

        private void LateUpdate()
        {
            float y = 0f;
            foreach (Transform child in transform)
            {
                if (!child.gameObject.activeSelf || !(child is RectTransform rt)) continue;
                rt.anchoredPosition = new Vector2(rt.anchoredPosition.x, -y - rt.sizeDelta.y / 2f);
                y += rt.sizeDelta.y;
            }
            preferredHeight = y;
        }
    }
}
