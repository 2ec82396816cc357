// Stand-in for UnityEngine.Time (Unity engine): the frame clock the stand-in loop advances.
namespace UnityEngine
{
    /// <summary>
    /// Clock that StubRuntime.Step advances; unlike Unity, the fixed step is a constant 0.02 s.
    /// </summary>
    public static class Time
    {
        internal static double timeD;
        internal static double unscaledTimeD;
        internal static float frameDelta;
        internal static float unscaledFrameDelta;
        internal static bool inFixedUpdate;
        internal const float FixedStep = 0.02f;

        public static float timeScale { get; set; } = 1f;

        // Inside FixedUpdate Unity reports the fixed step.
        public static float deltaTime => inFixedUpdate ? FixedStep : frameDelta;
        public static float unscaledDeltaTime => unscaledFrameDelta;
        public static float time => (float)timeD;
        public static float unscaledTime => (float)unscaledTimeD;
        internal static int frameCount;

        internal static void StubReset()
        {
            timeD = unscaledTimeD = 0;
            frameDelta = unscaledFrameDelta = 0f;
            inFixedUpdate = false;
            timeScale = 1f;
            frameCount = 0;
        }
    }
}
