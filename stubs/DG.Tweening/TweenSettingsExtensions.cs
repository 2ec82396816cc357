// Stand-in for DG.Tweening.TweenSettingsExtensions (DOTween package): settings of a tween and building a Sequence.
namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        /// <summary>For fades: starts from that alpha (set at once) instead of the current one.</summary>
        public static Tweener From(this Tweener t, float fromValue)
        {
            t.SetFrom(fromValue);
            return t;
        }

        /// <summary>Adds the tween at the end of the sequence.</summary>
        public static Sequence Append(this Sequence s, Tween t)
        {
            s.Place(s.duration, t, null);
            return s;
        }

        /// <summary>Adds the tween at the start time of the last thing added.</summary>
        public static Sequence Join(this Sequence s, Tween t)
        {
            s.Place(s.lastStart, t, null);
            return s;
        }

        public static Sequence AppendInterval(this Sequence s, float interval)
        {
            s.lastStart = s.duration;
            s.duration += interval;
            return s;
        }

        public static Sequence AppendCallback(this Sequence s, TweenCallback callback)
        {
            s.Place(s.duration, null, callback);
            return s;
        }
    }
}
