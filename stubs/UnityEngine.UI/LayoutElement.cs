// Stand-in for UnityEngine.UI.LayoutElement (Unity UI package): holds the layout sizes it asks for; no layout engine reads them.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class LayoutElement : UIBehaviour
    {
        [SerializeField] private float m_MinWidth = -1f;

        public virtual float minWidth
        {
            get => m_MinWidth;
            set => m_MinWidth = value;
        }
    }
}
