// Stand-in for DG.Tweening.ShortcutExtensions (DOTween's Transform and Component shortcuts).
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>Tweens on a transform's local position, scale and world-space path.</summary>
    public static class ShortcutExtensions
    {
        /// <summary>Tweens the local scale.</summary>
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return new ValueTweener<Vector3>(() => target.localScale, v => target.localScale = v, endValue, duration, Lerp.Vector3, target);
        }

        /// <summary>Tweens the local scale to the same value on all three axes.</summary>
        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return DOScale(target, new Vector3(endValue, endValue, endValue), duration);
        }

        /// <summary>Tweens the local scale's x.</summary>
        public static Tweener DOScaleX(this Transform target, float endValue, float duration)
        {
            return new ValueTweener<float>(() => target.localScale.x, x =>
            {
                Vector3 s = target.localScale;
                s.x = x;
                target.localScale = s;
            }, endValue, duration, Lerp.Float, target);
        }

        /// <summary>Tweens the local position.</summary>
        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return new ValueTweener<Vector3>(() => target.localPosition, v => target.localPosition = v, endValue, duration, Lerp.Vector3, target);
        }

        /// <summary>Tweens the local position's x.</summary>
        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            return new ValueTweener<float>(() => target.localPosition.x, x =>
            {
                Vector3 p = target.localPosition;
                p.x = x;
                target.localPosition = p;
            }, endValue, duration, Lerp.Float, target);
        }

        /// <summary>Tweens the local position's y.</summary>
        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return new ValueTweener<float>(() => target.localPosition.y, y =>
            {
                Vector3 p = target.localPosition;
                p.y = y;
                target.localPosition = p;
            }, endValue, duration, Lerp.Float, target);
        }

        /// <summary>
        /// Moves the world position along the waypoints, starting from the position at start.
        /// Every path type is walked as straight segments (the game uses only Linear).
        /// </summary>
        public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear)
        {
            return new PathTweener(target, path, duration);
        }

        /// <summary>Kills the running root tweens on this component; returns how many.</summary>
        public static int DOKill(this Component target, bool complete = false)
        {
            return TweenManager.KillByTarget(target, complete);
        }
    }
}
