// Stand-in for DG.Tweening.Tweener (DOTween's single-value tween).
using System;

namespace DG.Tweening
{
    /// <summary>A tween of one value from its start to an end over a duration.</summary>
    public abstract class Tweener : Tween
    {
        internal Tweener(float duration, object target) : base(Ease.OutQuad)
        {
            this.duration = duration > 0f ? duration : 0f;
            this.target = target;
        }

        /// <summary>Writes the value at eased progress e (0 = start, 1 = end).</summary>
        internal abstract void Apply(float e);

        /// <summary>Reads the start value from the target.</summary>
        internal abstract void ReadStart();

        /// <summary>Turns the tween around: from the given value to the current one, jumping there now.</summary>
        internal abstract void SetFrom();

        internal override bool Startup()
        {
            try
            {
                ReadStart();
                return true;
            }
            catch (Exception e)
            {
                TweenManager.Report(e);
                return false;
            }
        }

        internal override bool Goto(float time, bool callbacks)
        {
            if (TargetMissing())
            {
                return false;
            }
            float t = duration > 0f ? time / duration : 1f;
            try
            {
                Apply(EaseAt(t));
                return true;
            }
            catch (Exception e)
            {
                // Safe mode: a setter that fails (a missing target) stops the tween.
                TweenManager.Report(e);
                return false;
            }
        }

        internal override void RewindValues()
        {
            if (startupDone && !failed)
            {
                Goto(0f, false);
            }
        }
    }
}
