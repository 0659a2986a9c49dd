// Stand-in for DG.Tweening.DOTween (DOTween's static entry point).
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>Creates sequences and generic tweens, and kills tweens by target.</summary>
    public static class DOTween
    {
        /// <summary>A new empty sequence; it starts on the next tick.</summary>
        public static Sequence Sequence()
        {
            return new Sequence();
        }

        /// <summary>Tweens a float through a getter and a setter.</summary>
        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return new ValueTweener<float>(getter, setter, endValue, duration, Lerp.Float, null);
        }

        /// <summary>Tweens a Vector2 through a getter and a setter.</summary>
        public static Tweener To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration)
        {
            return new ValueTweener<Vector2>(getter, setter, endValue, duration, Lerp.Vector2, null);
        }

        /// <summary>Kills the running root tweens whose target is the given object; returns how many.</summary>
        public static int Kill(object targetOrId, bool complete = false)
        {
            return TweenManager.KillByTarget(targetOrId, complete);
        }
    }
}
