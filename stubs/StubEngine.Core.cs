// The stand-in's own hooks for the core engine (NOT Unity API): scenes, prefabs, sprites, the frame step,
// reset, mouse wheel, what the host prints, logging, PlayerPrefs file and the quit flag.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static partial class StubEngine
    {
        /// <summary>Registers a scene: its builder creates the objects (they wake after it returns). Build index = registration order.</summary>
        public static void RegisterScene(string name, Action builder) => StubRuntime.sceneDefs.Add((name, builder));

        /// <summary>A GameObject outside every scene that never wakes: a template for Instantiate.
        /// Give it children with SetParent before adding their components.</summary>
        public static GameObject CreatePrefab(string name)
        {
            var go = new GameObject(name);
            go.MoveToScene(null);
            go.isPrefab = true;
            return go;
        }

        /// <summary>A blank sprite asset of the given size in world units.</summary>
        public static Sprite CreateSprite(string name, float width, float height) => new Sprite(name, width, height);

        /// <summary>Runs one frame of dt seconds (unscaled).</summary>
        public static void Step(float dt) => StubRuntime.Step(dt);

        /// <summary>Destroys everything, forgets scenes and scene event handlers, resets time, input, audio, tweens, event system.</summary>
        public static void Reset()
        {
            StubRuntime.Reset();
            QuitRequested = false;
            AudioSettings.StubReset();
            DG.Tweening.DOTween.StubReset();
            UnityEngine.InputSystem.InputSystem.StubReset();
            UnityEngine.EventSystems.EventSystem.StubReset();
        }

        /// <summary>Turns the mouse wheel: Input.mouseScrollDelta.y is y during the next frame.</summary>
        public static void Scroll(float y) => Input.StubScroll(y);

        /// <summary>Live objects of the loaded scenes (DontDestroyOnLoad included), in creation order.</summary>
        public static List<GameObject> AllGameObjects() => new List<GameObject>(StubRuntime.LiveLoadedObjects());

        /// <summary>The loaded scenes in load order, then the DontDestroyOnLoad scene if it holds objects.</summary>
        public static List<Scene> LoadedScenes() => StubRuntime.ScenesWithDontDestroy().ConvertAll(s => new Scene(s));

        /// <summary>Where Debug.Log/LogWarning/LogError, print and logged exceptions go (default: standard output).</summary>
        public static Action<string> OnLog = Console.WriteLine;

        internal static void Write(string line) => OnLog?.Invoke(line);

        /// <summary>The PlayerPrefs file; setting it loads the file (if it exists). Every Set writes it.</summary>
        public static string PrefsPath
        {
            get => prefsPath;
            set
            {
                prefsPath = value;
                PlayerPrefs.StubSetPath(value);
            }
        }

        static string prefsPath;

        /// <summary>Set by Application.Quit.</summary>
        public static bool QuitRequested { get; internal set; }
    }
}
