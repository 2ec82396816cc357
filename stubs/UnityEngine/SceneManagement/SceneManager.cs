// Stand-in for UnityEngine.SceneManagement.SceneManager (Unity engine): scenes come from builders the host
// registers (StubEngine.RegisterScene); LoadScene happens at the end of the frame, LoadSceneAsync and
// UnloadSceneAsync at the start of the next frame.
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene> sceneUnloaded;

        internal static void RaiseLoaded(Scene s, LoadSceneMode mode) => sceneLoaded?.Invoke(s, mode);
        internal static void RaiseUnloaded(Scene s) => sceneUnloaded?.Invoke(s);

        internal static void StubReset()
        {
            sceneLoaded = null;
            sceneUnloaded = null;
        }

        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) =>
            StubRuntime.QueueLoad(StubRuntime.FindSceneDef(sceneName), sceneName, mode, false);

        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single) =>
            StubRuntime.QueueLoad(StubRuntime.FindSceneDef(sceneBuildIndex), "#" + sceneBuildIndex, mode, false);

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) =>
            StubRuntime.QueueLoad(StubRuntime.FindSceneDef(sceneName), sceneName, mode, true);

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single) =>
            StubRuntime.QueueLoad(StubRuntime.FindSceneDef(sceneBuildIndex), "#" + sceneBuildIndex, mode, true);

        public static AsyncOperation UnloadSceneAsync(string sceneName) => StubRuntime.QueueUnload(sceneName);

        public static Scene GetSceneByName(string name)
        {
            foreach (StubScene s in StubRuntime.loadedScenes)
                if (s.name == name) return new Scene(s);
            return default;
        }

        public static bool SetActiveScene(Scene scene)
        {
            if (scene.data == null || !scene.data.loaded) return false;
            StubRuntime.activeScene = scene.data;
            return true;
        }
    }
}
