// Stand-in for UnityEngine.UI.ScrollRect (Unity UI package): a scroll area whose drag methods can be overridden;
// no pointer drags reach the stand-in, so they have nothing to move; content is only held.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour
    {
        [SerializeField] private RectTransform m_Content;

        public RectTransform content
        {
            get => m_Content;
            set => m_Content = value;
        }

        public virtual void OnBeginDrag(PointerEventData eventData)
        {
        }

        public virtual void OnDrag(PointerEventData eventData)
        {
        }

        public virtual void OnEndDrag(PointerEventData eventData)
        {
        }
    }
}
