// Stand-in for DG.Tweening.Sequence (DOTween package): tweens, intervals and callbacks placed on one timeline.
using System.Collections.Generic;

namespace DG.Tweening
{
    public sealed class Sequence : Tween
    {
        private sealed class Item
        {
            public float at;
            public Tween tween;
            public TweenCallback callback;
            public bool done;
        }

        private readonly List<Item> items = new List<Item>(); // by start time, then by order of adding
        internal float lastStart;

        internal Sequence()
        {
            ease = Ease.Linear;
            DOTween.Register(this);
        }

        /// <summary>Places a tween (taken over from DOTween's own updates) or a callback at that time.</summary>
        internal void Place(float at, Tween tween, TweenCallback callback)
        {
            if (tween != null) DOTween.Unregister(tween);
            int index = items.Count;
            while (index > 0 && items[index - 1].at > at) index--;
            items.Insert(index, new Item { at = at, tween = tween, callback = callback });
            lastStart = at;
            if (tween != null && at + tween.duration > duration) duration = at + tween.duration;
        }

        /// <summary>Plays forward to that time: every callback passed runs, every tween started is moved to its own time.</summary>
        internal override void Render(float time)
        {
            foreach (Item item in items)
            {
                if (killed) return;
                if (item.done || time < item.at) continue;
                if (item.callback != null)
                {
                    item.done = true;
                    item.callback();
                }
                else if (!item.tween.IsLive || item.tween.TargetDestroyed)
                {
                    item.done = true;
                }
                else
                {
                    item.tween.GoTo(time - item.at);
                    item.done = item.tween.completed;
                }
            }
        }

        internal override void Kill()
        {
            base.Kill();
            foreach (Item item in items)
                if (item.tween != null) item.tween.Kill();
        }
    }
}
