// Stand-in for UnityEngine.Input, the legacy input manager (Unity engine): left mouse button down and the
// scroll wheel, each fed by the host for one frame.
namespace UnityEngine
{
    public static class Input
    {
        static bool mouseQueued, mouseThisFrame;
        static Vector2 scrollQueued, scrollThisFrame;

        public static bool GetMouseButtonDown(int button) => button == 0 && mouseThisFrame;

        public static Vector2 mouseScrollDelta => scrollThisFrame;

        // Called by the UI click hook: the button goes down in the next frame.
        internal static void StubMouseDown() => mouseQueued = true;

        internal static void StubScroll(float y) => scrollQueued = new Vector2(0f, y);

        internal static void StubBeginFrame()
        {
            mouseThisFrame = mouseQueued;
            scrollThisFrame = scrollQueued;
            mouseQueued = false;
            scrollQueued = Vector2.zero;
        }

        internal static void StubReset()
        {
            mouseQueued = mouseThisFrame = false;
            scrollQueued = scrollThisFrame = Vector2.zero;
        }
    }
}
