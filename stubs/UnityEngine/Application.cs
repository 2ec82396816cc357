// Stand-in for UnityEngine.Application (Unity engine): Quit only raises a flag the host reads.
namespace UnityEngine
{
    public static class Application
    {
        public static void Quit() => StubEngine.QuitRequested = true;
    }
}
