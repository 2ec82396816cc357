// Stand-in for UnityEngine.UI.ScrollRect (Unity UI package): a scroll area whose drag handlers can be overridden;
// no pointer drags reach the stand-in, so the base handlers have nothing to move.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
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
