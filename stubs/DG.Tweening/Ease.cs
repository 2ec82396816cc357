// Stand-in for DG.Tweening.Ease (DOTween package): the eases the game uses, and the stand-in's own curves for them.
using System;

namespace DG.Tweening
{
    public enum Ease
    {
        Linear,
        OutQuad,
        InBack,
        OutBack,
        OutElastic,
    }

    /// <summary>Standard easing curves: fraction of time (0..1) to fraction of change.</summary>
    internal static class EaseCurve
    {
        private const float BackOvershoot = 1.70158f;

        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.OutQuad:
                    return 1f - (1f - t) * (1f - t);
                case Ease.InBack:
                    return (BackOvershoot + 1f) * t * t * t - BackOvershoot * t * t;
                case Ease.OutBack:
                    {
                        float u = t - 1f;
                        return 1f + (BackOvershoot + 1f) * u * u * u + BackOvershoot * u * u;
                    }
                case Ease.OutElastic:
                    if (t <= 0f) return 0f;
                    if (t >= 1f) return 1f;
                    return (float)(Math.Pow(2, -10 * t) * Math.Sin((t * 10 - 0.75) * (2 * Math.PI / 3)) + 1);
                default:
                    return t;
            }
        }
    }
}
