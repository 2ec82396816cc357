// The stand-in's own hooks for the UI area (not Unity API): the host's pointer clicking a UI object by name.
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static partial class StubEngine
    {
        /// <summary>
        /// The pointer moves onto the active UI object of that name (one with a Selectable or a click
        /// handler first, else any, not under a CanvasGroup that lets pointer hits through) and clicks it: pointer enter
        /// to it and its parents, the press selects it if it is an interactable Selectable taking part in
        /// navigation (a press on anything else clears the selection, as Unity's input module does), then
        /// the click goes to the nearest click handler on it or above it. Input.GetMouseButtonDown(0) is
        /// true for the frame. Returns whether such an object was found.
        /// </summary>
        public static bool Click(string name)
        {
            GameObject target = null;
            foreach (bool handlerOnly in new[] { true, false })
            {
                foreach (GameObject go in AllGameObjects())
                {
                    if (target == null && go.name == name && go.activeInHierarchy && IsPointerTarget(go, handlerOnly))
                        target = go;
                }
            }
            if (target == null) return false;

            EventSystem system = EventSystem.current;
            var data = new PointerEventData(system);

            for (Transform t = target.transform; t != null; t = t.parent)
                ExecuteEvents.Execute(t.gameObject, data, ExecuteEvents.pointerEnterHandler);

            if (system != null)
            {
                Selectable selectable = target.GetComponent<Selectable>();
                bool selects = selectable != null && selectable.isActiveAndEnabled && selectable.StubIsInteractable()
                    && selectable.navigation.mode != Navigation.Mode.None;
                if (selects) system.SetSelectedGameObject(target);
                else if (SelectionOwner(target) != system.currentSelectedGameObject) system.SetSelectedGameObject(null);
            }

            for (Transform t = target.transform; t != null; t = t.parent)
                if (ExecuteEvents.Execute(t.gameObject, data, ExecuteEvents.pointerClickHandler)) break;

            Input.StubMouseDown();
            return true;
        }

        private static bool IsPointerTarget(GameObject go, bool handlerOnly)
        {
            if (handlerOnly && go.GetComponent<Selectable>() == null && go.GetComponent<IPointerClickHandler>() == null) return false;
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                foreach (CanvasGroup group in t.GetComponents<CanvasGroup>())
                    if (group.enabled && !group.blocksRaycasts) return false;
            }
            return true;
        }

        // The object (it or a parent) that would take the selection for a press on go.
        private static GameObject SelectionOwner(GameObject go)
        {
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                if (t.GetComponent<Selectable>() != null || t.GetComponent<ISelectHandler>() != null) return t.gameObject;
            }
            return null;
        }
    }
}
