// Part of the DOTween stand-in: the easing functions.
using System;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>Maps elapsed fraction (0..1) to progress through an ease type or a curve.</summary>
    internal static class EaseCurves
    {
        /// <summary>Progress at fraction t; a curve, when given, wins over the ease type.</summary>
        internal static float Evaluate(Ease ease, AnimationCurve curve, float t)
        {
            if (curve != null)
            {
                return curve.Evaluate(t);
            }
            switch (ease)
            {
                case Ease.Linear:
                    return t;
                case Ease.InCubic:
                    return t * t * t;
                case Ease.OutCubic:
                    return 1f - (1f - t) * (1f - t) * (1f - t);
                case Ease.InOutCubic:
                    return t < 0.5f ? 4f * t * t * t : 1f - 4f * (1f - t) * (1f - t) * (1f - t);
                case Ease.InQuart:
                    return t * t * t * t;
                case Ease.OutQuart:
                    return 1f - (float)Math.Pow(1f - t, 4);
                default:
                    // Ease.OutQuad and Unset (DOTween's default ease).
                    return 1f - (1f - t) * (1f - t);
            }
        }
    }
}
