// Stand-in for DG.Tweening.TweenExtensions (DOTween package): controlling a tween once made.
namespace DG.Tweening
{
    public static class TweenExtensions
    {
        /// <summary>Jumps to the end: end values set, every callback on the way and OnComplete run.</summary>
        public static void Complete(this Tween t)
        {
            if (t.IsLive) t.GoTo(t.duration);
        }

        /// <summary>Stops the tween where it is; it never completes.</summary>
        public static void Kill(this Tween t)
        {
            t.Kill();
        }
    }
}
