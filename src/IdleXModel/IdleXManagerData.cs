using System;
using System.Collections;
using UnityEngine;

namespace IdleXModel
{
    /// <summary>
    /// One manager: a row of the manager config, then the hired or assigned manager itself.
    /// SkillEffectTime is signed: above 0 the skill is on for that many seconds, below 0 it
    /// recharges for that many seconds, 0 means ready.
    /// </summary>
    [Serializable]
    public class IdleXManagerData
    {
        [SerializeField]
        public int Id;
        [SerializeField]
        public string Name;
        [SerializeField]
        public ManagerLevel Level;
        [SerializeField]
        public ManagerType MType;
        [SerializeField]
        public Gender Gender;
        /// <summary>
        /// 1-based hire order within its type and gender pool.
        /// </summary>
        [SerializeField]
        public int order;
        /// <summary>
        /// Effect id from 1 to 16, see IdleXManagerEffectIds.
        /// </summary>
        [SerializeField]
        public int SkillEffectId;
        /// <summary>
        /// Above 1 a multiplier, below 1 a reduction (0.8 is -20%).
        /// </summary>
        [SerializeField]
        public float SkillValueX;
        //技能持续时长（秒）
        [SerializeField]
        public int SkillActiveTime;
        //技能冷却时长（秒）
        [SerializeField]
        public int SkillCooldown;

        public int SkillEffectTime;
        public bool isSkillOn;
        public double buyCost;

        private MonoBehaviour mScript;
        private Coroutine mSkillCoroutine;

        /// <summary>
        /// Every second with the signed time, and once with 0 when the recharge ends.
        /// </summary>
        public event Action<int> OnSkillCoroutineAction;

        /// <summary>
        /// When the skill turns on or off.
        /// </summary>
        public event Action OnSkillEffectChange;

        /// <summary>
        /// Counts the effect down to 0, switches to the recharge, counts that up to 0, reporting
        /// the time before each wait and 0 at the end.
        /// </summary>
        private IEnumerator SkillTimer()
        {
            while (SkillEffectTime > 0)
            {
                OnSkillCoroutineAction?.Invoke(SkillEffectTime);
                yield return new WaitForSeconds(1);
                --SkillEffectTime;
                if (SkillEffectTime == 0)
                {
                    EndSkillEffect();
                }
            }
            while (SkillEffectTime < 0)
            {
                OnSkillCoroutineAction?.Invoke(SkillEffectTime);
                yield return new WaitForSeconds(1);
                ++SkillEffectTime;
            }

            mSkillCoroutine = null;
            OnSkillCoroutineAction?.Invoke(SkillEffectTime);
        }

        private void EndSkillEffect()
        {
            isSkillOn = false;
            SkillEffectTime = -SkillCooldown;
            OnSkillEffectChange?.Invoke();
        }

        private void StartTimer(MonoBehaviour mono)
        {
            mScript = mono;
            mSkillCoroutine = mScript.StartCoroutine(SkillTimer());
        }

        /// <summary>
        /// Ready: turns the skill on for SkillActiveTime. Running with time left but no timer (after
        /// a load): resumes it. While a timer runs it only reports the time; while recharging
        /// without a timer it does nothing.
        /// </summary>
        public void StartSkillEffect(MonoBehaviour mono)
        {
            if (mSkillCoroutine != null)
            {
                OnSkillCoroutineAction?.Invoke(SkillEffectTime);
                return;
            }
            if (SkillEffectTime < 0)
            {
                return;
            }
            if (SkillEffectTime == 0)
            {
                SkillEffectTime = SkillActiveTime;
            }
            isSkillOn = true;
            OnSkillEffectChange?.Invoke();
            StartTimer(mono);
        }

        /// <summary>
        /// Resumes a recharge that has no timer, or reports the time while a timer runs.
        /// </summary>
        public void StartSkillEffectCoolDown(MonoBehaviour mono)
        {
            if (mSkillCoroutine != null)
            {
                OnSkillCoroutineAction?.Invoke(SkillEffectTime);
                return;
            }
            if (SkillEffectTime < 0)
            {
                StartTimer(mono);
            }
        }

        /// <summary>
        /// After a load: resumes the effect or the recharge by the sign of SkillEffectTime.
        /// </summary>
        public void InitSkillEffect(MonoBehaviour mono)
        {
            if (SkillEffectTime > 0)
            {
                StartSkillEffect(mono);
            }
            else if (SkillEffectTime < 0)
            {
                isSkillOn = false;
                StartSkillEffectCoolDown(mono);
            }
            else
            {
                isSkillOn = false;
            }
        }

        /// <summary>
        /// Moves the timer on by time seconds (offline time). An effect that runs out goes on into
        /// its recharge: 30 s of effect left, 50 s passed and a 100 s recharge leaves -80.
        /// </summary>
        public void ChangeEffectTime(int time)
        {
            if (SkillEffectTime > 0)
            {
                int left = SkillEffectTime - time;
                if (left > 0)
                {
                    SkillEffectTime = left;
                    return;
                }
                EndSkillEffect();
                SkillEffectTime = Math.Min(0, SkillEffectTime - left);
            }
            else if (SkillEffectTime < 0)
            {
                SkillEffectTime = Math.Min(0, SkillEffectTime + time);
            }
        }

        /// <summary>
        /// On unassign: the timer stops and the skill is cleared to ready, so its bonus no longer
        /// applies.
        /// </summary>
        public void StopSkillEffect()
        {
            StopAllCoroutine();
            bool wasOn = isSkillOn;
            isSkillOn = false;
            SkillEffectTime = 0;
            if (wasOn)
            {
                OnSkillEffectChange?.Invoke();
            }
        }

        public void ClearEvent()
        {
            OnSkillCoroutineAction = null;
            OnSkillEffectChange = null;
        }

        public void StopAllCoroutine()
        {
            if (mSkillCoroutine != null)
            {
                mScript.StopCoroutine(mSkillCoroutine);
                mSkillCoroutine = null;
            }
        }
    }
}
