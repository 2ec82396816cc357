// Stand-in for UnityEngine.Debug (Unity engine): log lines go to StubEngine.OnLog.
namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => StubEngine.Write(message?.ToString() ?? "Null");
        public static void LogError(object message) => StubEngine.Write("Error: " + (message?.ToString() ?? "Null"));
        public static void LogException(System.Exception exception) => StubRuntime.LogException(exception);
    }
}
