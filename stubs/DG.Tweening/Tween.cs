// Stand-in for DG.Tweening.Tween (DOTween's base of tweeners and sequences), with its playback.
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// A tween or sequence. A root tween is advanced by the tween manager on its loop; a tween
    /// nested in a sequence is driven by that sequence and cannot be controlled on its own.
    /// </summary>
    public abstract class Tween
    {
        internal float duration;
        internal int loops = 1;
        internal Ease easeType;
        internal AnimationCurve easeCurve;
        internal bool autoKill = true;
        internal UpdateType updateType = UpdateType.Normal;
        internal TweenCallback onComplete;
        internal TweenCallback onUpdate;
        internal object target;
        internal Sequence sequenceParent;
        internal bool active = true;
        internal bool isComplete;
        internal bool startupDone;
        internal bool failed;
        internal float position;
        internal int completedLoops;

        internal Tween(Ease defaultEase)
        {
            easeType = defaultEase;
            TweenManager.Add(this);
        }

        /// <summary>The outermost sequence holding this tween, or the tween itself.</summary>
        internal Tween Root
        {
            get { return sequenceParent == null ? this : sequenceParent.Root; }
        }

        /// <summary>Reads the start values, once, when the tween first plays.</summary>
        internal virtual bool Startup()
        {
            return true;
        }

        /// <summary>Moves to a time within one cycle; false when the target is gone.</summary>
        internal abstract bool Goto(float time, bool callbacks);

        /// <summary>Puts the target back to its start values for a new cycle.</summary>
        internal abstract void RewindValues();

        /// <summary>Eased progress at fraction t of a cycle.</summary>
        internal float EaseAt(float t)
        {
            return EaseCurves.Evaluate(easeType, easeCurve, t);
        }

        /// <summary>True when the tween has a Unity object target that was destroyed.</summary>
        internal bool TargetMissing()
        {
            var obj = target as Object;
            return !ReferenceEquals(obj, null) && obj == null;
        }

        /// <summary>Plays a root tween forward by dt: cycles, loops, OnUpdate, OnComplete, auto-kill.</summary>
        internal void Advance(float dt)
        {
            if (!active || isComplete)
            {
                return;
            }
            if (TargetMissing())
            {
                // Safe mode: a tween whose target was destroyed is killed without callbacks.
                active = false;
                return;
            }
            if (!startupDone)
            {
                startupDone = true;
                if (!Startup())
                {
                    active = false;
                    return;
                }
            }
            float remaining = dt;
            while (true)
            {
                float next = position + remaining;
                if (next < duration)
                {
                    position = next;
                    if (!Goto(position, true))
                    {
                        active = false;
                    }
                    break;
                }
                remaining = next - duration;
                position = duration;
                if (!Goto(duration, true))
                {
                    active = false;
                    return;
                }
                if (!active)
                {
                    return;
                }
                completedLoops++;
                if (loops >= 0 && completedLoops >= loops)
                {
                    isComplete = true;
                    break;
                }
                position = 0f;
                RewindValues();
                if (duration <= 0f)
                {
                    // A zero-length loop restarts once a tick.
                    break;
                }
            }
            if (!active)
            {
                return;
            }
            TweenManager.Invoke(onUpdate);
            if (isComplete && active)
            {
                TweenManager.Invoke(onComplete);
                if (autoKill)
                {
                    active = false;
                }
            }
        }

        /// <summary>Kills a root tween; with complete, it first jumps to its end and calls OnComplete.</summary>
        internal void DoKill(bool complete)
        {
            if (!active || sequenceParent != null)
            {
                return;
            }
            if (complete && !isComplete)
            {
                if (!startupDone)
                {
                    startupDone = true;
                    Startup();
                }
                // Internal sequence callbacks are skipped, as DOTween's Complete does by default.
                Goto(duration, false);
                isComplete = true;
                if (active)
                {
                    TweenManager.Invoke(onComplete);
                }
            }
            active = false;
        }
    }
}
