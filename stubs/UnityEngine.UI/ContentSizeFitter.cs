// Stand-in for UnityEngine.UI.ContentSizeFitter (Unity UI package): with verticalFit PreferredSize it sets the
// height to the preferred height of the VerticalLayoutGroup beside it, after each frame's updates.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ContentSizeFitter : UIBehaviour
    {
        public enum FitMode { Unconstrained, PreferredSize }

        [SerializeField] private FitMode m_VerticalFit;

        public FitMode verticalFit
        {
            get => m_VerticalFit;
            set => m_VerticalFit = value;
        }

        private void LateUpdate()
        {
            if (m_VerticalFit == FitMode.PreferredSize && TryGetComponent(out VerticalLayoutGroup group))
                ((RectTransform)transform).sizeDelta = new Vector2(((RectTransform)transform).sizeDelta.x, group.preferredHeight);
        }
    }
}
