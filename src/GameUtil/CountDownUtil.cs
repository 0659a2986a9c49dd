using System;
using System.Collections;
using UnityEngine;

namespace GameUtil
{
    /// <summary>
    /// Counts whole seconds down in game time: OnCountDown each second with the time left, then
    /// OnCountDownFinish once at zero.
    /// </summary>
    public class CountDownUtil : MonoBehaviour
    {
        public event Action<long> OnCountDown;
        public event Action OnCountDownFinish;

        private long mRemainTime;
        private Coroutine mCountDownCoroutine;

        /// <summary>
        /// Starts, or restarts, counting down from seconds.
        /// </summary>
        public void StartCountDown(int seconds)
        {
            if (mCountDownCoroutine != null)
            {
                StopCoroutine(mCountDownCoroutine);
            }
            mRemainTime = seconds;
            mCountDownCoroutine = StartCoroutine(CountDown());
        }

        public long GetRemainTime()
        {
            return mRemainTime;
        }

        /// <summary>
        /// Changes the time left; a running countdown carries on from it.
        /// </summary>
        public void SetRemainTime(long seconds)
        {
            mRemainTime = seconds;
        }

        private IEnumerator CountDown()
        {
            while (true)
            {
                yield return new WaitForSeconds(1f);
                mRemainTime = mRemainTime > 0 ? mRemainTime - 1 : 0;
                OnCountDown?.Invoke(mRemainTime);
                if (mRemainTime <= 0)
                {
                    mCountDownCoroutine = null;
                    OnCountDownFinish?.Invoke();
                    yield break;
                }
            }
        }
    }
}
