using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// A view's open and close animation, set up on the prefab as lists of single tweens that run
/// together, each after its own delay.
/// </summary>
public class UIDOTween : MonoBehaviour
{
    public enum TweenType
    {
        Scale,
        Fade,
        LocalMove
    }

    /// <summary>
    /// One tween of this object from a value to a value; Fade uses x of the values as alpha.
    /// </summary>
    [Serializable]
    public class SingleTween
    {
        public TweenType type;
        public Vector3 from;
        public Vector3 to;
        public float duration = 0.2f;
        public float delay;
        public Ease ease = Ease.OutQuad;
    }

    public List<SingleTween> StartSingleTweens = new List<SingleTween>();
    public List<SingleTween> CloseSingleTweens = new List<SingleTween>();

    private Sequence mSequence;

    /// <summary>
    /// Plays the open tweens; onComplete runs once when they are all done, at once if there are none.
    /// </summary>
    public void DoStartTween(Action onComplete)
    {
        Play(StartSingleTweens, onComplete);
    }

    /// <summary>
    /// Plays the close tweens; onComplete runs once when they are all done, at once if there are none.
    /// </summary>
    public void DoCloseTween(Action onComplete)
    {
        Play(CloseSingleTweens, onComplete);
    }

    private void Play(List<SingleTween> tweens, Action onComplete)
    {
        if (mSequence != null)
        {
            mSequence.Kill();
            mSequence = null;
        }
        if (tweens.Count == 0)
        {
            onComplete?.Invoke();
            return;
        }
        mSequence = DOTween.Sequence();
        foreach (var tween in tweens)
        {
            mSequence.Insert(tween.delay, Create(tween).SetEase(tween.ease));
        }
        mSequence.OnComplete(() =>
        {
            mSequence = null;
            onComplete?.Invoke();
        });
    }

    /// <summary>
    /// A tween of progress 0 to 1 that sets the value, so the from value applies when the tween
    /// starts, after its delay.
    /// </summary>
    private Tweener Create(SingleTween tween)
    {
        CanvasGroup group = null;
        if (tween.type == TweenType.Fade)
        {
            group = GetComponent<CanvasGroup>();
            if (group == null)
            {
                group = gameObject.AddComponent<CanvasGroup>();
            }
        }
        float progress = 0f;
        return DOTween.To(() => progress, t =>
        {
            progress = t;
            Vector3 value = tween.from + (tween.to - tween.from) * t;
            switch (tween.type)
            {
                case TweenType.Fade:
                    group.alpha = value.x;
                    break;
                case TweenType.LocalMove:
                    transform.localPosition = value;
                    break;
                default:
                    transform.localScale = value;
                    break;
            }
        }, 1f, tween.duration);
    }
}
