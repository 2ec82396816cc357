// Stand-in for UnityEngine.Animator (Unity engine): no state machine and no curves. A trigger or Play(state) plays the clip of
// that name from the RuntimeAnimatorController; time passes with Time.deltaTime and the clip's animation events call their
// methods on the GameObject's components, as Unity's animation events do.
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        private sealed class LayerPlay
        {
            public AnimationClip clip;
            public float time;
            public bool fresh; // events exactly at the start time still due
        }

        [SerializeField] private RuntimeAnimatorController controller;

        private readonly List<string> pendingTriggers = new List<string>();
        private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        private readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        private readonly Dictionary<int, LayerPlay> layers = new Dictionary<int, LayerPlay>();

        private static readonly List<Animator> live = new List<Animator>();

        public RuntimeAnimatorController runtimeAnimatorController { get => controller; set => controller = value; }

        /// <summary>Stays set until a clip of that name starts (on the next animator update) or ResetTrigger.</summary>
        public void SetTrigger(string name)
        {
            if (!pendingTriggers.Contains(name)) pendingTriggers.Add(name);
        }

        public void ResetTrigger(string name)
        {
            pendingTriggers.Remove(name);
        }

        public void SetBool(string name, bool value) => bools[name] = value;

        public void SetInteger(string name, int value) => ints[name] = value;

        /// <summary>Plays the clip named stateName on that layer from normalizedTime (0..1 of its length).</summary>
        public void Play(string stateName, int layer, float normalizedTime)
        {
            AnimationClip clip = controller != null ? controller.FindClip(stateName) : null;
            if (clip != null) Start(layer, clip, normalizedTime * clip.length);
        }

        /// <summary>The clip playing on that layer (none before one has started).</summary>
        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex) =>
            layers.TryGetValue(layerIndex, out LayerPlay play) ? new[] { new AnimatorClipInfo(play.clip) } : new AnimatorClipInfo[0];

        /// <summary>normalizedTime reaches 1 when the clip has played through (clips do not loop here).</summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) =>
            layers.TryGetValue(layerIndex, out LayerPlay play) && play.clip.length > 0
                ? new AnimatorStateInfo(play.time / play.clip.length) : default;

        private void Start(int layer, AnimationClip clip, float time)
        {
            layers[layer] = new LayerPlay { clip = clip, time = time, fresh = true };
        }

        internal override void StubOnEnable()
        {
            if (!live.Contains(this)) live.Add(this);
            if (controller != null && controller.defaultClip != null) Start(0, controller.defaultClip, 0f);
        }

        /// <summary>Unity rewinds a disabled Animator: its parameters and playing states are dropped.</summary>
        internal override void StubOnDisable()
        {
            live.Remove(this);
            pendingTriggers.Clear();
            bools.Clear();
            ints.Clear();
            layers.Clear();
        }

        /// <summary>Called by the frame loop after LateUpdate with the frame's (scaled) deltaTime.</summary>
        internal static void StubTickAll(float deltaTime)
        {
            foreach (Animator animator in live.ToArray())
            {
                if (animator == null) { live.Remove(animator); continue; }
                if (animator.isActiveAndEnabled) animator.Tick(deltaTime);
            }
        }

        private void Tick(float deltaTime)
        {
            // One pending trigger with a clip of its name is used up per update, as one transition takes one trigger.
            if (controller != null)
            {
                foreach (string trigger in pendingTriggers)
                {
                    AnimationClip clip = controller.FindClip(trigger);
                    if (clip == null) continue;
                    pendingTriggers.Remove(trigger);
                    Start(0, clip, 0f);
                    break;
                }
            }

            List<int> layerIds = new List<int>(layers.Keys);
            layerIds.Sort();
            foreach (int layerId in layerIds)
            {
                if (!layers.TryGetValue(layerId, out LayerPlay play)) continue;
                float from = play.time;
                float to = Mathf.Min(play.time + deltaTime, play.clip.length);
                bool includeFrom = play.fresh;
                play.time = to;
                play.fresh = false;

                List<AnimationEvent> due = new List<AnimationEvent>();
                foreach (AnimationEvent e in play.clip.clipEvents)
                    if ((e.time > from || (includeFrom && e.time == from)) && e.time <= to) due.Add(e);
                due.Sort((a, b) => a.time.CompareTo(b.time));

                foreach (AnimationEvent e in due)
                {
                    // An event may stop this animator or start another clip on the layer; the rest are then dropped.
                    if (this == null || !isActiveAndEnabled) return;
                    if (!layers.TryGetValue(layerId, out LayerPlay now) || now != play) break;
                    SendEvent(e, play.clip);
                }
            }
        }

        /// <summary>Calls the event's method (no parameters, private too, most-derived declaration) on every MonoBehaviour of this GameObject.</summary>
        private void SendEvent(AnimationEvent e, AnimationClip clip)
        {
            bool received = false;
            foreach (MonoBehaviour behaviour in gameObject.GetComponents<MonoBehaviour>())
            {
                MethodInfo method = StubRuntime.FindMethod(behaviour.GetType(), e.functionName);
                if (method == null) continue;
                received = true;
                try
                {
                    method.Invoke(behaviour, null);
                }
                catch (TargetInvocationException ex)
                {
                    StubRuntime.LogException(ex.InnerException ?? ex); // Unity logs it and carries on
                }
            }
            if (!received)
                Debug.LogError("AnimationEvent '" + e.functionName + "' on animation '" + clip.name + "' has no receiver on '" + name + "'.");
        }
    }
}
