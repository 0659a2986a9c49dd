// Stand-in for DG.Tweening.TweenSettingsExtensions (DOTween's chained settings and sequence building).
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>Settings chained on a tween, and the sequence builders.</summary>
    public static class TweenSettingsExtensions
    {
        /// <summary>Sets the ease type.</summary>
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.easeType = ease;
            t.easeCurve = null;
            return t;
        }

        /// <summary>Eases by a curve over 0..1; a null curve means Linear.</summary>
        public static T SetEase<T>(this T t, AnimationCurve animCurve) where T : Tween
        {
            t.easeType = Ease.Linear;
            t.easeCurve = animCurve;
            return t;
        }

        /// <summary>Sets the number of cycles; -1 loops forever (the tween never completes).</summary>
        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            t.loops = loops < 0 ? -1 : (loops == 0 ? 1 : loops);
            return t;
        }

        /// <summary>Kills the tween when it completes.</summary>
        public static T SetAutoKill<T>(this T t) where T : Tween
        {
            t.autoKill = true;
            return t;
        }

        /// <summary>Sets whether the tween is killed when it completes.</summary>
        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion) where T : Tween
        {
            t.autoKill = autoKillOnCompletion;
            return t;
        }

        /// <summary>Sets the loop that advances the tween (frame or fixed step).</summary>
        public static T SetUpdate<T>(this T t, UpdateType updateType) where T : Tween
        {
            t.updateType = updateType;
            return t;
        }

        /// <summary>Sets the object that DOTween.Kill finds the tween by.</summary>
        public static T SetTarget<T>(this T t, object target) where T : Tween
        {
            t.target = target;
            return t;
        }

        /// <summary>Sets the callback called when the tween completes.</summary>
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        /// <summary>Sets the callback called each time the tween advances.</summary>
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onUpdate = action;
            return t;
        }

        /// <summary>Plays the tween from the given value to the current one; the target jumps there now.</summary>
        public static T From<T>(this T t) where T : Tweener
        {
            t.SetFrom();
            return t;
        }

        /// <summary>Adds a tween at the end of the sequence.</summary>
        public static Sequence Append(this Sequence s, Tween t)
        {
            s.AddItem(s.duration, t, null);
            return s;
        }

        /// <summary>Adds a tween at the given time of the sequence.</summary>
        public static Sequence Insert(this Sequence s, float atPosition, Tween t)
        {
            s.AddItem(atPosition, t, null);
            return s;
        }

        /// <summary>Adds a callback at the end of the sequence.</summary>
        public static Sequence AppendCallback(this Sequence s, TweenCallback callback)
        {
            s.AddItem(s.duration, null, callback);
            return s;
        }

        /// <summary>Adds an empty interval at the end of the sequence.</summary>
        public static Sequence AppendInterval(this Sequence s, float interval)
        {
            s.AddInterval(interval);
            return s;
        }
    }
}
