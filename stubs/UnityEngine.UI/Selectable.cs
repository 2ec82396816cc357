// Stand-in for UnityEngine.UI.Selectable (Unity UI package): interactable state, colours, navigation to
// neighbours (explicit links, or the nearest selectable in that direction) and selection through the EventSystem.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour, IMoveHandler
    {
        public Navigation navigation = new Navigation { mode = Navigation.Mode.Automatic };
        public ColorBlock colors = new ColorBlock
        {
            normalColor = Color.white,
            selectedColor = new Color(0.9607843f, 0.9607843f, 0.9607843f, 1f)
        };

        /// <summary>No enabled CanvasGroup above (or on) it turns interaction off.</summary>
        internal bool StubIsInteractable()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                foreach (CanvasGroup group in t.GetComponents<CanvasGroup>())
                    if (group.enabled && !group.interactable) return false;
            }
            return true;
        }

        public virtual void Select()
        {
            EventSystem system = EventSystem.current;
            if (system == null || system.alreadySelecting) return;
            system.SetSelectedGameObject(gameObject);
        }

        public virtual Selectable FindSelectableOnLeft() => FindAlong(navigation.selectOnLeft, Vector3.left);
        public virtual Selectable FindSelectableOnRight() => FindAlong(navigation.selectOnRight, Vector3.right);
        public virtual Selectable FindSelectableOnUp() => FindAlong(navigation.selectOnUp, Vector3.up);
        public virtual Selectable FindSelectableOnDown() => FindAlong(navigation.selectOnDown, Vector3.down);

        private Selectable FindAlong(Selectable explicitTarget, Vector3 direction)
        {
            if (navigation.mode == Navigation.Mode.Explicit) return explicitTarget;
            if (navigation.mode == Navigation.Mode.Automatic) return FindSelectable(direction);
            return null;
        }

        /// <summary>
        /// Automatic navigation: among the other active, interactable selectables that take part in
        /// navigation, the one in that direction from this one's position that is most in line and
        /// nearest (Unity's score: dot(direction, offset) / offset²).
        /// </summary>
        private Selectable FindSelectable(Vector3 direction)
        {
            Vector3 from = transform.position;
            Selectable best = null;
            float bestScore = 0f;
            foreach (Selectable other in FindObjectsByType<Selectable>(FindObjectsSortMode.None))
            {
                if (other == this || !other.isActiveAndEnabled || !other.StubIsInteractable()) continue;
                if (other.navigation.mode == Navigation.Mode.None) continue;
                Vector3 offset = other.transform.position - from;
                float dot = Vector3.Dot(direction, offset);
                if (dot <= 0f) continue;
                float score = dot / offset.sqrMagnitude;
                if (score > bestScore)
                {
                    bestScore = score;
                    best = other;
                }
            }
            return best;
        }

        /// <summary>Moves the selection to the neighbour in the move's direction, if there is one.</summary>
        public virtual void OnMove(AxisEventData eventData)
        {
            Selectable next = null;
            switch (eventData.moveDir)
            {
                case MoveDirection.Left: next = FindSelectableOnLeft(); break;
                case MoveDirection.Right: next = FindSelectableOnRight(); break;
                case MoveDirection.Up: next = FindSelectableOnUp(); break;
                case MoveDirection.Down: next = FindSelectableOnDown(); break;
            }
            if (next != null && next.isActiveAndEnabled) next.Select();
        }
    }
}
