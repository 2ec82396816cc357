// Stand-in for DG.Tweening.Tweener (DOTween package): a tween of one value from its start to its end, over time with an ease.
namespace DG.Tweening
{
    public abstract class Tweener : Tween
    {
        private bool startedUp;

        internal override void Render(float time)
        {
            if (!startedUp)
            {
                startedUp = true;
                Startup();
            }
            Apply(EaseCurve.Evaluate(ease, duration > 0f ? time / duration : 1f));
        }

        /// <summary>Reads the start value, when the tween first plays (as DOTween does).</summary>
        internal abstract void Startup();

        /// <summary>Sets the value for that fraction (eased) of the way.</summary>
        internal abstract void Apply(float fraction);

        /// <summary>Turns the tween into a FROM tween: it starts at that value (set at once) and goes to its end value.</summary>
        internal abstract void SetFrom(float fromValue);
    }
}
