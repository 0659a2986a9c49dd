using System;
using System.Collections;
using UnityEngine;

namespace GameUtil
{
    /// <summary>
    /// Coroutine bodies for StartCoroutine: delayed and repeated actions.
    /// </summary>
    public static class CoroutineUtil
    {
        public static IEnumerator DelayAction(float seconds, Action action)
        {
            yield return new WaitForSeconds(seconds);
            action?.Invoke();
        }

        public static IEnumerator DelayFrameAction(int frames, Action action)
        {
            for (int i = 0; i < frames; i++)
            {
                yield return null;
            }
            action?.Invoke();
        }

        /// <summary>
        /// Runs the action count times, interval seconds apart; count -1 runs forever. With
        /// immediately the first run is at once instead of after the first interval.
        /// </summary>
        public static IEnumerator LoopAction(int count, float interval, Action action, bool immediately = false)
        {
            int done = 0;
            if (immediately && count != 0)
            {
                action?.Invoke();
                done++;
            }
            while (count < 0 || done < count)
            {
                yield return new WaitForSeconds(interval);
                action?.Invoke();
                done++;
            }
        }
    }
}
