// Stand-in for DG.Tweening.ShortcutExtensions (DOTween package): the Transform tweens the game uses.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            Vector3 end = Vector3.one * endValue;
            return new ValueTweener<Vector3>(() => target.localScale, v => target.localScale = v,
                (start, f) => Vector3.LerpUnclamped(start, end, f), duration, target);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return new ValueTweener<Vector3>(() => target.localPosition, v => target.localPosition = v,
                (start, f) => Vector3.LerpUnclamped(start, endValue, f), duration, target);
        }

        /// <summary>Scale kicked by punch, then bouncing back to where it was (vibrato bounces; elasticity scales the backward ones).</summary>
        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato, float elasticity)
        {
            return new ValueTweener<Vector3>(() => target.localScale, v => target.localScale = v,
                (start, f) => start + punch * PunchCurve(f, vibrato, elasticity), duration, target).SetEase(Ease.Linear);
        }

        /// <summary>As DOPunchScale, on the local rotation's euler angles.</summary>
        public static Tweener DOPunchRotation(this Transform target, Vector3 punch, float duration, int vibrato, float elasticity)
        {
            return new ValueTweener<Quaternion>(() => target.localRotation, q => target.localRotation = q,
                (start, f) => start * Quaternion.Euler(punch * PunchCurve(f, vibrato, elasticity)), duration, target)
                .SetEase(Ease.Linear);
        }

        /// <summary>
        /// Local position jumps between random points about where it was, about vibrato a second, strength far at first
        /// and fading to nothing, and ends where it started.
        /// </summary>
        public static Tweener DOShakePosition(this Transform target, float duration, float strength, int vibrato)
        {
            int shakes = Math.Max(1, (int)Math.Round(vibrato * duration));
            Vector3[] points = new Vector3[shakes + 2]; // first and last stay zero
            for (int i = 1; i <= shakes; i++)
            {
                Vector3 direction = new Vector3(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f),
                    UnityEngine.Random.Range(-1f, 1f));
                float size = direction.magnitude;
                if (size > 0f) direction = direction / size;
                points[i] = direction * (strength * (1f - i / (float)(shakes + 1)));
            }
            return new ValueTweener<Vector3>(() => target.localPosition, v => target.localPosition = v,
                (start, f) =>
                {
                    float p = f * (points.Length - 1);
                    int i = Math.Min((int)p, points.Length - 2);
                    return start + Vector3.LerpUnclamped(points[i], points[i + 1], p - i);
                }, duration, target).SetEase(Ease.Linear);
        }

        private static float PunchCurve(float f, int vibrato, float elasticity)
        {
            float wave = (float)Math.Sin(f * vibrato * Math.PI);
            if (wave < 0f) wave *= elasticity;
            return wave * (1f - f);
        }
    }
}
