/*
 * Runtime state tied to an Index and AreaIndex: prestige level, an integer factor, idle cash and a
 * countdown of boost seconds. Idle cash is stored raw and scaled on every read by the IAP
 * idle-cash factor from IdleXBuffDataController. The boost countdown runs as a coroutine borrowed
 * from a caller's MonoBehaviour and reports the remaining seconds through OnBoostCoroutineAction.
 * StartBoost begins the countdown, and StopBoost or ChangeBoostTime end it early.
 */
using System.Collections;
using UnityEngine;

namespace IdleXModel
{
    public class IdleXBaseData
    {
        public int Index;
        public int AreaIndex;
        public int PrestigeLevel;
        public int Factor;

        /// <summary>
        /// 当前市场金钱
        /// </summary>
        /// 
        public double mIdleCash;
        /// <summary>
        /// The getter multiplies by the current IAP factor, so 100 stored with factor 1.5 reads as
        /// 150, while the setter stores its value raw; IdleCash += x therefore writes back the
        /// scaled amount plus x.
        /// </summary>
        public double IdleCash
        {
            get
            {
                var factor = IdleXGameData.IdleXBuffDataController.Instance.GetIapIdleCashFactor();
                return mIdleCash * factor;
            }
            set { mIdleCash = value; }
        }

        /// <summary>
        /// openBank累计获得的总钱数
        /// </summary>
        public double HasIdleCash;

        public long BoostTime;

        private MonoBehaviour mScript;
        private Coroutine mBoostCoroutine;

        public event System.Action<long> OnBoostCoroutineAction;

        public long OfflineStartTime;
        public long OfflineTime;
        /// <summary>
        /// Fires the event with the current seconds, waits one second, then decrements. With
        /// BoostTime 3, listeners see 3, 2 and 1, then a final 0 when the loop ends and the handle
        /// is cleared.
        /// </summary>
        private IEnumerator BoostOn()
        {
            while (BoostTime > 0)
            {
                OnBoostCoroutineAction?.Invoke(BoostTime);
                yield return new WaitForSeconds(1);
                --BoostTime;
            }

            mBoostCoroutine = null;
            OnBoostCoroutineAction?.Invoke(BoostTime);
        }

        /// <summary>
        /// Only one countdown runs at a time; if one is already running or no time is left,
        /// listeners just receive the current value so they can refresh.
        /// </summary>
        public void StartBoost(MonoBehaviour mono)
        {
            if (mBoostCoroutine == null && BoostTime > 0)
            {
                mScript = mono;
                mBoostCoroutine = mScript.StartCoroutine(BoostOn());
            }
            else
            {
                OnBoostCoroutineAction?.Invoke(BoostTime);
            }
        }

        /// <summary>
        /// Leaves BoostTime unchanged, so a later StartBoost resumes from the remaining seconds; a
        /// countdown stopped this way does not send its final event.
        /// </summary>
        public void StopBoost()
        {
            if (mBoostCoroutine != null)
            {
                mScript.StopCoroutine(mBoostCoroutine);
                mBoostCoroutine = null;
            }
        }
        
        public void StopAllCoroutine()
        {
            StopBoost();
        }

        /// <summary>
        /// A positive time shortens the boost and a negative one lengthens it. Reaching zero or
        /// below clamps to 0 and stops the coroutine, so 10 left minus 15 gives 0.
        /// </summary>
        public void ChangeBoostTime(int time)
        {
            BoostTime -= time;
            if (BoostTime <= 0)
            {
                BoostTime = 0;
                StopBoost();
            }
        }

        public IdleXBaseData()
        {
            Index = 1;
            AreaIndex = 0;
            PrestigeLevel = 0;
            Factor = 1;
            mIdleCash = 0;
            HasIdleCash = 0;
            BoostTime = 0;
            OfflineStartTime = 0;
        }

        /// <summary>
        /// Copies Index and AreaIndex from the identifier row, while prestige, cash and boost time
        /// start at zero.
        /// </summary>
        public IdleXBaseData(IdleXIdentifierData identifierData, int factor)
        {
            Index = identifierData.Index;
            AreaIndex = identifierData.AreaIndex;
            PrestigeLevel = 0;
            Factor = factor;
            mIdleCash = 0;
            HasIdleCash = 0;
            BoostTime = 0;
            OfflineStartTime = 0;
        }
    }
}
