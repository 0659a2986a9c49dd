// Stand-in for DG.Tweening.DOTweenModuleUI (DOTween's UI shortcuts).
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    /// <summary>Fades of UI images and canvas groups.</summary>
    public static class DOTweenModuleUI
    {
        /// <summary>Tweens the image colour's alpha.</summary>
        public static Tweener DOFade(this Image target, float endValue, float duration)
        {
            return new ValueTweener<float>(() => target.color.a, a =>
            {
                Color c = target.color;
                c.a = a;
                target.color = c;
            }, endValue, duration, Lerp.Float, target);
        }

        /// <summary>Tweens the canvas group's alpha.</summary>
        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return new ValueTweener<float>(() => target.alpha, a => target.alpha = a, endValue, duration, Lerp.Float, target);
        }
    }
}
