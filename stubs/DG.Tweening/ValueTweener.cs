// Part of the DOTween stand-in: a tweener over a getter/setter pair.
using System;
using DG.Tweening.Core;

namespace DG.Tweening
{
    /// <summary>Tweens a value read and written through a getter and a setter.</summary>
    internal sealed class ValueTweener<T> : Tweener
    {
        private readonly DOGetter<T> mGetter;
        private readonly DOSetter<T> mSetter;
        private readonly Func<T, T, float, T> mLerp;
        private T mStart;
        private T mEnd;
        private bool mStartFixed;

        internal ValueTweener(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, Func<T, T, float, T> lerp, object target)
            : base(duration, target)
        {
            mGetter = getter;
            mSetter = setter;
            mEnd = endValue;
            mLerp = lerp;
        }

        internal override void ReadStart()
        {
            if (!mStartFixed)
            {
                mStart = mGetter();
            }
        }

        internal override void Apply(float e)
        {
            mSetter(mLerp(mStart, mEnd, e));
        }

        internal override void SetFrom()
        {
            T current = mGetter();
            mStart = mEnd;
            mEnd = current;
            mStartFixed = true;
            mSetter(mStart);
        }
    }
}
