// Part of the DOTween stand-in (DOTween package): the one concrete tweener, for any value type, given how to read,
// write and interpolate it. Not DOTween API.
using System;
using DG.Tweening.Core;

namespace DG.Tweening
{
    internal sealed class ValueTweener<T> : Tweener
    {
        private readonly DOGetter<T> getter;
        private readonly DOSetter<T> setter;
        private readonly Func<T, float, T> valueAt; // (start, fraction) -> value
        private T start;
        private bool hasFrom;
        private T fromValue;

        internal ValueTweener(DOGetter<T> getter, DOSetter<T> setter, Func<T, float, T> valueAt, float duration,
            UnityEngine.Object target)
        {
            this.getter = getter;
            this.setter = setter;
            this.valueAt = valueAt;
            this.duration = duration;
            this.target = target;
            hasTarget = !ReferenceEquals(target, null);
            DOTween.Register(this);
        }

        internal override void Startup()
        {
            start = hasFrom ? fromValue : getter();
        }

        internal override void Apply(float fraction)
        {
            if (TargetDestroyed) return;
            setter(valueAt(start, fraction));
        }

        /// <summary>Only float tweens (fades) take a FROM value.</summary>
        internal override void SetFrom(float value)
        {
            fromValue = (T)(object)value;
            hasFrom = true;
            setter(fromValue);
        }
    }
}
