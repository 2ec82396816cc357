// Stand-in machinery (not Unity API): the frame loop, lifecycle messages, coroutines, Invoke, deferred destroys
// and scene loading behind the core stand-ins. The hooks the host calls are in stubs/StubEngine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    internal static class StubRuntime
    {
        internal static readonly List<GameObject> allObjects = new List<GameObject>();
        internal static readonly List<Component> allComponents = new List<Component>();
        internal static readonly List<Object> pendingDestroys = new List<Object>();
        internal static readonly List<StubScene> loadedScenes = new List<StubScene>();
        internal static readonly List<(string name, Action builder)> sceneDefs = new List<(string, Action)>();
        internal static StubScene activeScene;
        static StubScene dontDestroyScene;
        static StubScene building;

        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        static readonly List<PendingLoad> pendingLoads = new List<PendingLoad>();
        static double fixedAccumulator;

        static readonly Dictionary<(Type, string), MethodInfo> methodCache = new Dictionary<(Type, string), MethodInfo>();

        sealed class InvokeEntry
        {
            internal MonoBehaviour target;
            internal string method;
            internal double at;
            internal float repeat;
        }

        sealed class PendingLoad
        {
            internal int defIndex;
            internal LoadSceneMode mode;
            internal StubScene unload;   // set for an unload
            internal AsyncOperation op;  // null for LoadScene
            internal int frame;
        }

        internal static StubScene DontDestroyScene =>
            dontDestroyScene ??= new StubScene { name = "DontDestroyOnLoad", buildIndex = -1, loaded = true };

        internal static StubScene SceneForNewObjects() => building ?? activeScene;

        // Loaded scenes in order, the DontDestroyOnLoad scene last (if it holds anything).
        internal static List<StubScene> ScenesWithDontDestroy()
        {
            var list = new List<StubScene>(loadedScenes);
            if (dontDestroyScene != null && dontDestroyScene.roots.Count > 0) list.Add(dontDestroyScene);
            return list;
        }

        internal static bool InLoadedScene(GameObject go)
        {
            if (go.stubDestroyed) return false;
            GameObject root = go.transform.root.gameObject;
            StubScene s = root.isPrefab ? null : root.stubScene;
            return s != null && s.loaded && !s.unloaded;
        }

        internal static IEnumerable<GameObject> LiveLoadedObjects()
        {
            foreach (GameObject go in allObjects.ToArray())
                if (InLoadedScene(go)) yield return go;
        }

        // ---------------------------------------------------------------- messages

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methodCache.TryGetValue((type, name), out MethodInfo cached)) return cached;
            MethodInfo found = null;
            for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                // This lookup matches methods without parameters only, so Send cannot deliver a
                // message declared with an argument, such as one taking a Collision, which Unity
                // would call.
                found = t.GetMethod(name, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic,
                    null, Type.EmptyTypes, null);
                if (found != null) break;
            }
            methodCache[(type, name)] = found;
            return found;
        }

        internal static object Send(object target, string name)
        {
            MethodInfo m = FindMethod(target.GetType(), name);
            if (m == null) return null;
            try
            {
                return m.Invoke(target, null);
            }
            catch (TargetInvocationException e)
            {
                LogException(e.InnerException ?? e);
                return null;
            }
        }

        // Unity logs an exception from a message or a coroutine and carries on.
        internal static void LogException(Exception e)
        {
            string where = "";
            if (e.StackTrace != null)
            {
                string first = e.StackTrace.Split('\n')[0].Trim();
                int paren = first.IndexOf('(');
                where = " (" + (paren > 0 ? first.Substring(0, paren) : first) + ")";
            }
            StubEngine.Write("Exception: " + e.GetType().Name + ": " + e.Message + where);
        }

        static void Awake(Behaviour b)
        {
            if (b.stubAwoken || b.stubDestroyed) return;
            b.stubAwoken = true;
            b.StubAwake();
            Send(b, "Awake");
        }

        static void Enable(Behaviour b)
        {
            if (b.stubEnabled || b.stubDestroyed) return;
            b.stubEnabled = true;
            b.StubOnEnable();
            Send(b, "OnEnable");
        }

        static void Disable(Behaviour b)
        {
            if (!b.stubEnabled) return;
            b.stubEnabled = false;
            b.StubOnDisable();
            Send(b, "OnDisable");
        }

        static bool CanWake(GameObject go)
        {
            GameObject root = go.transform.root.gameObject;
            if (root.isPrefab || go.stubDestroyed) return false;
            StubScene s = root.stubScene;
            return s != null && s.loaded && !s.building && !s.unloaded;
        }

        static void WakeComponents(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (!(c is Behaviour b) || b.stubDestroyed) continue;
                if (!go.activeInHierarchy) return;
                Awake(b);
                if (b.enabledFlag && go.activeInHierarchy) Enable(b);
            }
        }

        // A component added at run time wakes at once (Awake, then OnEnable when enabled).
        internal static void WakeAdded(Component c)
        {
            GameObject go = c.gameObject;
            if (!(c is Behaviour b) || !go.activeInHierarchy || !CanWake(go)) return;
            Awake(b);
            if (b.enabledFlag && go.activeInHierarchy) Enable(b);
        }

        // The object became active in the hierarchy: Awake (first time) and OnEnable down the hierarchy.
        internal static void Activate(GameObject go)
        {
            if (CanWake(go)) ActivateTree(go);
        }

        static void ActivateTree(GameObject go)
        {
            if (go.stubDestroyed || !go.activeInHierarchy) return;
            WakeComponents(go);
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf) ActivateTree(child.gameObject);
        }

        // The object became inactive in the hierarchy: OnDisable down the hierarchy, coroutines stop.
        internal static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (!(c is Behaviour b)) continue;
                Disable(b);
                if (b is MonoBehaviour mb) StopCoroutines(mb);
            }
            foreach (Transform child in go.transform.children.ToArray())
                Deactivate(child.gameObject);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            GameObject go = b.gameObject;
            if (go == null || b.stubDestroyed || !go.activeInHierarchy || !CanWake(go)) return;
            if (b.enabledFlag)
            {
                Awake(b);
                Enable(b);
            }
            else Disable(b);
        }

        internal static void WakeScriptableObject(ScriptableObject so)
        {
            Send(so, "Awake");
            so.stubEnabled = true;
            Send(so, "OnEnable");
        }

        // ---------------------------------------------------------------- coroutines and Invoke

        internal static Coroutine StartCoroutine(MonoBehaviour stubOwner, IEnumerator routine)
        {
            var co = new Coroutine { stubOwner = stubOwner };
            co.stack.Push(routine);
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour stubOwner)
        {
            foreach (Coroutine co in coroutines)
                if (co.stubOwner == stubOwner) co.done = true;
        }

        static void Advance(Coroutine co)
        {
            while (!co.done)
            {
                if (co.stack.Count == 0)
                {
                    co.done = true;
                    // A coroutine yielding this one resumes at once, as in Unity.
                    foreach (Coroutine waiter in coroutines.ToArray())
                        if (!waiter.done && waiter.waitingFor == co) Advance(waiter);
                    return;
                }
                IEnumerator top = co.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    LogException(e);
                    co.done = true;
                    return;
                }
                if (co.done) return;
                if (!more)
                {
                    co.stack.Pop();
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested)
                {
                    co.stack.Push(nested);
                    continue;
                }
                co.waitingFor = y;
                co.lastFrame = Time.frameCount;
                if (y is WaitForSeconds w) co.resumeAt = Time.timeD + w.seconds;
                else if (y is WaitForSecondsRealtime r) co.resumeAt = Time.unscaledTimeD + r.seconds;
                return;
            }
        }

        static bool Ready(Coroutine co)
        {
            switch (co.waitingFor)
            {
                case WaitForSeconds _: return Time.timeD >= co.resumeAt - 1e-6;
                case WaitForSecondsRealtime _: return Time.unscaledTimeD >= co.resumeAt - 1e-6;
                case AsyncOperation op: return op.done;
                case Coroutine other: return other.done;
                // Any other yield instruction resumes in the next frame's coroutine phase, whereas
                // Unity resumes WaitForEndOfFrame at the end of the current frame and
                // WaitForFixedUpdate after a fixed step.
                default: return true;   // null and anything else: the next frame
            }
        }

        static void CoroutinePhase()
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done) continue;
                if (co.stubOwner == null || !co.stubOwner.gameObject.activeInHierarchy)
                {
                    co.done = true;
                    continue;
                }
                if (co.lastFrame >= Time.frameCount || !Ready(co)) continue;
                Advance(co);
            }
            coroutines.RemoveAll(c => c.done);
        }

        internal static void AddInvoke(MonoBehaviour target, string method, float time, float repeat)
        {
            invokes.Add(new InvokeEntry { target = target, method = method, at = Time.timeD + time, repeat = repeat });
        }

        static void InvokePhase()
        {
            foreach (InvokeEntry e in invokes.ToArray())
            {
                if (e.target == null)
                {
                    invokes.Remove(e);
                    continue;
                }
                if (Time.timeD < e.at - 1e-6) continue;
                if (e.repeat > 0f) e.at += e.repeat;
                else invokes.Remove(e);

                MethodInfo m = FindMethod(e.target.GetType(), e.method);
                if (m == null)
                {
                    Debug.LogError("Trying to Invoke method: " + e.target.GetType().Name + "." + e.method + " couldn't be called.");
                    continue;
                }
                Send(e.target, e.method);
            }
        }

        // ---------------------------------------------------------------- the frame

        internal static void Step(float dt)
        {
            Time.frameCount++;
            Time.unscaledFrameDelta = dt;
            Time.frameDelta = dt * Time.timeScale;
            Time.timeD += Time.frameDelta;
            Time.unscaledTimeD += dt;
            AudioSettings.StubAdvance(dt);

            UnityEngine.InputSystem.InputSystem.StubBeginFrame();
            Input.StubBeginFrame();

            ProcessLoads(true);

            StartPhase();
            FixedPhase();
            MessagePhase("Update");
            InvokePhase();
            CoroutinePhase();
            MessagePhase("LateUpdate");

            // Animators advance here, after LateUpdate, whereas Unity evaluates animation between
            // Update and LateUpdate, so a LateUpdate here still sees the previous frame's pose.
            Animator.StubTickAll(Time.deltaTime);
            DG.Tweening.DOTween.StubTick(Time.deltaTime, Time.unscaledDeltaTime);

            ProcessDestroys();
            ProcessLoads(false);
            ProcessDestroys();
        }

        static void StartPhase()
        {
            // Components woken by another's Start get theirs in the same frame, before their first Update.
            for (int pass = 0; pass < 10; pass++)
            {
                bool any = false;
                foreach (Component c in allComponents.ToArray())
                {
                    if (!(c is Behaviour b) || b.stubStarted || !b.stubAwoken || !b.stubEnabled || b.stubDestroyed) continue;
                    if (!b.gameObject.activeInHierarchy || Doomed(b)) continue;
                    b.stubStarted = true;
                    any = true;
                    object result = Send(b, "Start");
                    if (result is IEnumerator routine && b is MonoBehaviour mb && !mb.stubDestroyed && mb.gameObject.activeInHierarchy)
                        StartCoroutine(mb, routine);
                }
                if (!any) break;
            }
        }

        // Destroyed at the end of this frame (e.g. a duplicate singleton in its Awake): it never starts.
        static bool Doomed(Component c)
        {
            if (c.stubDestroyPending) return true;
            for (Transform t = c.transform; t != null; t = t.parentTransform)
                if (t.gameObject.stubDestroyPending) return true;
            return false;
        }

        static void FixedPhase()
        {
            fixedAccumulator += Time.frameDelta;
            // The loop runs as many fixed steps as the accumulated time holds, with no cap, while
            // Unity limits a frame's catch-up by Time.maximumDeltaTime; for example, a 0.1 s frame
            // at timeScale 1 gives five FixedUpdate passes.
            while (fixedAccumulator >= Time.FixedStep - 1e-7)
            {
                fixedAccumulator -= Time.FixedStep;
                Time.inFixedUpdate = true;
                try { MessagePhase("FixedUpdate"); }
                finally { Time.inFixedUpdate = false; }
            }
        }

        static void MessagePhase(string message)
        {
            foreach (Component c in allComponents.ToArray())
            {
                if (c is Behaviour b && b.stubStarted && b.stubEnabled && !b.stubDestroyed && b.gameObject.activeInHierarchy)
                    Send(b, message);
            }
        }

        // ---------------------------------------------------------------- destroying

        internal static void ProcessDestroys()
        {
            if (pendingDestroys.Count == 0) return;
            for (int guard = 0; guard < 100 && pendingDestroys.Count > 0; guard++)
            {
                Object[] batch = pendingDestroys.ToArray();
                pendingDestroys.Clear();
                foreach (Object o in batch) DestroyNow(o);
            }
            Sweep();
        }

        static void Sweep()
        {
            allObjects.RemoveAll(g => g.stubDestroyed);
            allComponents.RemoveAll(c => c.stubDestroyed);
        }

        static void DestroyNow(Object o)
        {
            if (o.stubDestroyed) return;
            switch (o)
            {
                case GameObject go:
                    DestroyGameObject(go);
                    break;
                case Transform _:
                    o.stubDestroyPending = false;   // Unity refuses to destroy a Transform
                    Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                    break;
                case Component c:
                    DestroyComponent(c);
                    break;
                case ScriptableObject so:
                    if (so.stubEnabled)
                    {
                        so.stubEnabled = false;
                        Send(so, "OnDisable");
                    }
                    Send(so, "OnDestroy");
                    so.stubDestroyed = true;
                    break;
                default:
                    o.stubDestroyed = true;
                    break;
            }
        }

        internal static void DestroyGameObject(GameObject go)
        {
            if (go.stubDestroyed) return;
            Deactivate(go);
            SendOnDestroy(go);
            Transform t = go.transform;
            if (t.parentTransform != null) t.parentTransform.children.Remove(t);
            else go.stubScene?.roots.Remove(go);
        }

        static void SendOnDestroy(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c is Behaviour b && b.stubAwoken && !b.stubDestroyed)
                {
                    b.StubOnDestroy();
                    Send(b, "OnDestroy");
                }
                c.stubDestroyed = true;
            }
            go.stubDestroyed = true;
            foreach (Transform child in go.transform.children.ToArray())
                SendOnDestroy(child.gameObject);
        }

        static void DestroyComponent(Component c)
        {
            if (c is Behaviour b)
            {
                Disable(b);
                if (b is MonoBehaviour mb) StopCoroutines(mb);
                if (b.stubAwoken)
                {
                    b.StubOnDestroy();
                    Send(b, "OnDestroy");
                }
            }
            c.stubDestroyed = true;
            c.gameObject.components.Remove(c);
        }

        // ---------------------------------------------------------------- scenes

        internal static int FindSceneDef(string name) => sceneDefs.FindIndex(d => d.name == name);

        internal static int FindSceneDef(int buildIndex) => buildIndex >= 0 && buildIndex < sceneDefs.Count ? buildIndex : -1;

        internal static AsyncOperation QueueLoad(int defIndex, string label, LoadSceneMode mode, bool async)
        {
            if (defIndex < 0)
            {
                Debug.LogError("Scene '" + label + "' couldn't be loaded because it has not been added to the build settings.");
                return null;
            }
            var load = new PendingLoad { defIndex = defIndex, mode = mode, frame = Time.frameCount, op = async ? new AsyncOperation() : null };
            pendingLoads.Add(load);
            return load.op;
        }

        internal static AsyncOperation QueueUnload(string name)
        {
            StubScene scene = loadedScenes.Find(s => s.name == name);
            if (scene == null)
            {
                Debug.LogError("Scene to unload is invalid");
                return null;
            }
            var load = new PendingLoad { unload = scene, frame = Time.frameCount, op = new AsyncOperation() };
            pendingLoads.Add(load);
            return load.op;
        }

        // Async operations run at the start of a frame after the one that asked; LoadScene at the end of the frame.
        static void ProcessLoads(bool async)
        {
            for (int guard = 0; guard < 100; guard++)
            {
                // An async operation here is done at the start of the frame after the request,
                // whereas in Unity the number of frames a load takes varies.
                PendingLoad next = pendingLoads.Find(p => async ? p.op != null && p.frame < Time.frameCount : p.op == null);
                if (next == null) return;
                pendingLoads.Remove(next);
                if (next.unload != null)
                {
                    if (!next.unload.unloaded) UnloadNow(next.unload);
                }
                else PerformLoad(next.defIndex, next.mode);
                if (next.op != null) next.op.done = true;
            }
        }

        static void PerformLoad(int defIndex, LoadSceneMode mode)
        {
            (string name, Action builder) = sceneDefs[defIndex];
            if (mode == LoadSceneMode.Single)
                foreach (StubScene old in loadedScenes.ToArray()) UnloadNow(old);

            var scene = new StubScene { name = name, buildIndex = defIndex };
            loadedScenes.Add(scene);
            if (mode == LoadSceneMode.Single || activeScene == null) activeScene = scene;

            StubScene previous = building;
            building = scene;
            scene.building = true;
            try
            {
                builder?.Invoke();
            }
            catch (Exception e)
            {
                LogException(e);
            }
            finally
            {
                scene.building = false;
                building = previous;
            }
            scene.loaded = true;

            // Awake and OnEnable for every active object of the scene, in creation order (a root an Awake
            // moves to DontDestroyOnLoad keeps its turn, children included).
            var members = allObjects.FindAll(go => !go.stubDestroyed && go.RootScene == scene && !go.IsPrefabPart);
            foreach (GameObject go in members)
                if (go.activeInHierarchy && CanWake(go)) WakeComponents(go);

            try
            {
                SceneManager.RaiseLoaded(new Scene(scene), mode);
            }
            catch (Exception e)
            {
                LogException(e);
            }
        }

        static void UnloadNow(StubScene scene)
        {
            foreach (GameObject root in scene.roots.ToArray()) DestroyGameObject(root);
            scene.loaded = false;
            scene.unloaded = true;
            loadedScenes.Remove(scene);
            if (activeScene == scene) activeScene = loadedScenes.Count > 0 ? loadedScenes[0] : null;
            Sweep();
            try
            {
                SceneManager.RaiseUnloaded(new Scene(scene));
            }
            catch (Exception e)
            {
                LogException(e);
            }
        }

        // ---------------------------------------------------------------- reset

        internal static void Reset()
        {
            SceneManager.StubReset();
            foreach (GameObject go in allObjects.ToArray())
                if (!go.stubDestroyed && go.transform.parentTransform == null) DestroyGameObject(go);
            allObjects.Clear();
            allComponents.Clear();
            pendingDestroys.Clear();
            loadedScenes.Clear();
            sceneDefs.Clear();
            activeScene = null;
            dontDestroyScene = null;
            building = null;
            coroutines.Clear();
            invokes.Clear();
            pendingLoads.Clear();
            fixedAccumulator = 0;
            Time.StubReset();
            Input.StubReset();
        }
    }
}
