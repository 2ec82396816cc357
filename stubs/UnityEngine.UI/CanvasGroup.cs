// Stand-in for UnityEngine.CanvasGroup (Unity UI module): switches interaction and pointer hits off for the
// objects below it (Selectable and StubEngine.Click read it).
namespace UnityEngine
{
    public sealed class CanvasGroup : Behaviour
    {
        public bool interactable = true;
        public bool blocksRaycasts = true;
    }
}
