// Stand-in for DG.Tweening.Sequence (DOTween's timeline of tweens and callbacks).
using System.Collections.Generic;

namespace DG.Tweening
{
    /// <summary>
    /// A timeline of nested tweens, intervals and callbacks. Items are played in order of their
    /// start time (ties in the order added); a nested tween's OnComplete fires when the timeline
    /// passes its end. A nested tween whose target is destroyed is dropped and the rest of the
    /// sequence goes on (DOTween's default nested-failure behaviour). Nested tweens play one cycle.
    /// </summary>
    public sealed class Sequence : Tween
    {
        private sealed class Item
        {
            public float start;
            public Tween tween;
            public TweenCallback callback;
            public bool done;
        }

        private readonly List<Item> mItems = new List<Item>();

        internal Sequence() : base(Ease.Linear)
        {
        }

        /// <summary>Adds a tween or a callback at a time; ignored once the sequence has started.</summary>
        internal void AddItem(float at, Tween tween, TweenCallback callback)
        {
            if (startupDone || (tween != null && (tween.sequenceParent != null || !tween.active || tween == this)))
            {
                return;
            }
            if (tween != null)
            {
                tween.sequenceParent = this;
            }
            var item = new Item { start = at, tween = tween, callback = callback };
            int i = mItems.Count;
            while (i > 0 && mItems[i - 1].start > at)
            {
                i--;
            }
            mItems.Insert(i, item);
            float end = at + (tween != null ? tween.duration : 0f);
            if (end > duration)
            {
                duration = end;
            }
        }

        /// <summary>Makes the sequence longer by an empty interval.</summary>
        internal void AddInterval(float interval)
        {
            if (!startupDone && interval > 0f)
            {
                duration += interval;
            }
        }

        internal override bool Goto(float time, bool callbacks)
        {
            float p = time;
            if (easeType != Ease.Linear && duration > 0f)
            {
                p = duration * EaseAt(time / duration);
            }
            Tween root = Root;
            for (int i = 0; i < mItems.Count; i++)
            {
                if (!root.active)
                {
                    return true;
                }
                Item item = mItems[i];
                if (item.done || p < item.start)
                {
                    continue;
                }
                if (item.callback != null)
                {
                    item.done = true;
                    if (callbacks)
                    {
                        TweenManager.Invoke(item.callback);
                    }
                    continue;
                }
                Tween t = item.tween;
                if (t == null || t.failed)
                {
                    item.done = true;
                    continue;
                }
                if (!t.startupDone)
                {
                    t.startupDone = true;
                    if (!t.Startup())
                    {
                        t.failed = true;
                        item.done = true;
                        continue;
                    }
                }
                float local = p - item.start;
                bool ends = local >= t.duration;
                if (!t.Goto(ends ? t.duration : local, callbacks))
                {
                    t.failed = true;
                    item.done = true;
                    continue;
                }
                if (callbacks && root.active)
                {
                    TweenManager.Invoke(t.onUpdate);
                }
                if (ends)
                {
                    item.done = true;
                    t.isComplete = true;
                    if (callbacks && root.active)
                    {
                        TweenManager.Invoke(t.onComplete);
                    }
                }
            }
            return true;
        }

        internal override void RewindValues()
        {
            for (int i = mItems.Count - 1; i >= 0; i--)
            {
                Item item = mItems[i];
                item.done = false;
                if (item.tween != null)
                {
                    item.tween.RewindValues();
                    item.tween.isComplete = false;
                    item.tween.position = 0f;
                }
            }
        }
    }
}
