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
        Scale
    }

    /// <summary>
    /// One tween of this object from a value to a value.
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
        float progress = 0f;
        return DOTween.To(() => progress, t =>
        {
            progress = t;
            transform.localScale = tween.from + (tween.to - tween.from) * t;
        }, 1f, tween.duration);
    }
}
