// Part of the DOTween stand-in: the update loop that advances the root tweens on the engine loop.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Keeps the live root tweens and advances them once a frame (Normal) or once a fixed step
    /// (Fixed). A tween created during a tick first plays on the next tick, so no callback runs
    /// inside the call that creates a tween. Unloading the scene kills every tween.
    /// </summary>
    internal static class TweenManager
    {
        private static readonly List<Tween> sTweens = new List<Tween>();
        private static readonly List<Tween> sPending = new List<Tween>();
        private static bool sTicking;

        static TweenManager()
        {
            EngineLoop.OnUpdate += dt => Tick(UpdateType.Normal, dt);
            EngineLoop.OnFixedUpdate += dt => Tick(UpdateType.Fixed, dt);
            EngineLoop.OnUnload += KillAll;
        }

        internal static void Add(Tween tween)
        {
            (sTicking ? sPending : sTweens).Add(tween);
        }

        /// <summary>Kills the live root tweens with the given target (none for null); returns how many.</summary>
        internal static int KillByTarget(object target, bool complete)
        {
            if (ReferenceEquals(target, null))
            {
                return 0;
            }
            int count = 0;
            var all = new List<Tween>(sTweens);
            all.AddRange(sPending);
            foreach (Tween t in all)
            {
                if (t.active && t.sequenceParent == null && ReferenceEquals(t.target, target))
                {
                    t.DoKill(complete);
                    count++;
                }
            }
            return count;
        }

        /// <summary>Calls a tween callback; an exception is reported and the loop goes on (safe mode).</summary>
        internal static void Invoke(TweenCallback callback)
        {
            if (callback == null)
            {
                return;
            }
            try
            {
                callback();
            }
            catch (Exception e)
            {
                Report(e);
            }
        }

        /// <summary>
        /// An error caught in a tween: safe mode takes care of it and logs a warning (DOTween's
        /// default safe-mode log level), then goes on.
        /// </summary>
        internal static void Report(Exception e)
        {
            Console.Error.WriteLine("Warning: DOTween safe mode took care of an error in a tween: " + e.Message);
        }

        private static void Tick(UpdateType type, float dt)
        {
            sTicking = true;
            try
            {
                for (int i = 0; i < sTweens.Count; i++)
                {
                    Tween t = sTweens[i];
                    if (t.active && t.sequenceParent == null && t.updateType == type)
                    {
                        t.Advance(dt);
                    }
                }
            }
            finally
            {
                sTicking = false;
                sTweens.RemoveAll(t => !t.active || t.sequenceParent != null);
                sTweens.AddRange(sPending);
                sPending.Clear();
            }
        }

        private static void KillAll()
        {
            foreach (Tween t in sTweens)
            {
                t.active = false;
            }
            foreach (Tween t in sPending)
            {
                t.active = false;
            }
            sTweens.Clear();
            sPending.Clear();
        }
    }
}
