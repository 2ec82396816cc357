// Stand-in for DG.Tweening.DOTween (DOTween package): creates tweens and sequences and moves every live one each frame.
using System.Collections.Generic;
using DG.Tweening.Core;

namespace DG.Tweening
{
    public static class DOTween
    {
        private static readonly List<Tween> running = new List<Tween>();

        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            return new ValueTweener<int>(getter, setter,
                (start, f) => (int)System.Math.Round(start + (endValue - start) * (double)f), duration, null);
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return new ValueTweener<float>(getter, setter, (start, f) => start + (endValue - start) * f, duration, null);
        }

        public static Sequence Sequence()
        {
            return new Sequence();
        }

        internal static void Register(Tween tween) => running.Add(tween);

        internal static void Unregister(Tween tween) => running.Remove(tween);

        /// <summary>Called by the frame loop after the animators: moves every tween on by the frame's (scaled) time.</summary>
        internal static void StubTick(float deltaTime, float unscaledDeltaTime)
        {
            foreach (Tween tween in running.ToArray())
            {
                if (!tween.IsLive || !running.Contains(tween)) continue;
                if (tween.TargetDestroyed) { tween.Kill(); continue; }
                try
                {
                    tween.GoTo(tween.elapsed + deltaTime);
                }
                catch (System.Exception e)
                {
                    // As DOTween's safe mode: the error is logged and the tween killed; the others go on.
                    UnityEngine.StubRuntime.LogException(e);
                    tween.Kill();
                }
            }
            running.RemoveAll(t => !t.IsLive);
        }

        internal static void StubReset()
        {
            foreach (Tween tween in running) tween.Kill();
            running.Clear();
        }
    }
}
