// The stand-ins' own hooks for the host and the tests (NOT Unity API): register a scene, make prefabs,
// sprites, animation clips, animator controllers and audio mixers (Unity keeps these as asset files), step a
// frame, reset, press keys, connect a pad, click and scroll, and read what the host prints. Key and button
// names are the Input System's control names, as in binding paths after <Keyboard>/ or <Gamepad>/.
using System;
using System.Collections.Generic;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class StubEngine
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

        // Takes effect at the start of the next frame. A pad button with no pad connected does nothing.
        public static void KeyDown(string key) => InputSystem.InputSystem.StubQueue(key, true);

        public static void KeyUp(string key) => InputSystem.InputSystem.StubQueue(key, false);

        // Down in the next frame, up in the one after.
        public static void Press(string key)
        {
            KeyDown(key);
            KeyUp(key);
        }

        // Connects a PlayStation pad: it becomes Gamepad.current and onDeviceChange reports it Added.
        public static void ConnectGamepad() => InputSystem.InputSystem.StubConnectGamepad();

        // The current pad's motor speeds (0, 0 with no pad).
        public static (float low, float high) GamepadMotors =>
            Gamepad.current == null ? (0f, 0f) : (Gamepad.current.m_LowMotor, Gamepad.current.m_HighMotor);

        /// <summary>A clip of that name and length (seconds) with its animation events (time, functionName).</summary>
        public static AnimationClip CreateAnimationClip(string name, float length, params AnimationEvent[] events)
        {
            AnimationClip clip = new AnimationClip();
            clip.name = name;
            clip.clipLength = length;
            clip.clipEvents.AddRange(events);
            return clip;
        }

        /// <summary>
        /// A controller whose states are its clips, by name: a trigger or Animator.Play(state) plays the clip of that name.
        /// defaultClip (may be null, need not be among clips) plays each time the Animator is enabled.
        /// </summary>
        public static RuntimeAnimatorController CreateAnimatorController(string name, AnimationClip defaultClip, params AnimationClip[] clips)
        {
            RuntimeAnimatorController controller = new RuntimeAnimatorController();
            controller.name = name;
            controller.defaultClip = defaultClip;
            controller.clips = clips;
            return controller;
        }

        /// <summary>A mixer with those exposed parameters, each at 0 dB.</summary>
        public static AudioMixer CreateAudioMixer(string name, params string[] exposedParameters)
        {
            return new AudioMixer(name, exposedParameters);
        }

        /// <summary>
        /// What is heard now: each playing sound of every live AudioSource (its clip, or a PlayOneShot clip) with its volume.
        /// Unity has no such list; AudioSource.isPlaying alone does not name one-shot clips.
        /// </summary>
        public static List<(AudioSource source, AudioClip clip, float volume)> PlayingAudio()
        {
            List<(AudioSource source, AudioClip clip, float volume)> heard = new List<(AudioSource source, AudioClip clip, float volume)>();
            foreach (AudioSource source in Object.FindObjectsByType<AudioSource>(FindObjectsSortMode.None))
                source.StubPlaying(heard);
            return heard;
        }

        /// <summary>
        /// The pointer moves onto the active UI object of that name (one with a Selectable or a click
        /// handler first, else any, not under a CanvasGroup that lets pointer hits through) and clicks it: pointer enter
        /// to it and its parents, the press selects it if it is an interactable Selectable taking part in
        /// navigation (a press on one outside navigation leaves the selection; one on anything else clears it), then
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
                bool outsideNavigation = selectable != null && selectable.navigation.mode == Navigation.Mode.None;
                bool selects = selectable != null && selectable.isActiveAndEnabled && selectable.StubIsInteractable() && !outsideNavigation;
                if (selects) system.SetSelectedGameObject(target);
                else if (!outsideNavigation && SelectionOwner(target) != system.currentSelectedGameObject) system.SetSelectedGameObject(null);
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
