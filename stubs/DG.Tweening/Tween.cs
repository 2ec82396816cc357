// Stand-in for DG.Tweening.Tween (DOTween package): the common state of tweeners and sequences, moved by DOTween.StubTick.
namespace DG.Tweening
{
    public abstract class Tween
    {
        internal float duration;
        internal float elapsed;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onComplete;
        internal bool killed;
        internal bool completed;
        internal bool hasTarget;
        internal UnityEngine.Object target;

        internal bool IsLive => !killed && !completed;

        /// <summary>True once the Unity object the tween works on has been destroyed.</summary>
        internal bool TargetDestroyed => hasTarget && target == null;

        /// <summary>Moves to that time (clamped to the duration); reaching the end completes the tween and runs OnComplete.</summary>
        internal void GoTo(float time)
        {
            elapsed = time < duration ? time : duration;
            Render(elapsed);
            if (!killed && !completed && elapsed >= duration)
            {
                completed = true;
                onComplete?.Invoke();
            }
        }

        internal abstract void Render(float time);

        internal virtual void Kill()
        {
            killed = true;
        }
    }
}
