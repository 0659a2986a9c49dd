/*
 * Binds one row to a manager's skill state and, for business rows, to that business's income.
 * InitView sets layer and type, swaps event subscriptions, fills the type text and income share,
 * then either runs RefreshUI for avatar, colors and skill or hides the skill parts. The manager
 * drives the countdown through OnSkillCoroutineAction: positive seconds are active time left,
 * negative seconds are cooldown left, zero re-reads the manager's state. RefreshSkillStatus calls
 * StartSkillEffect or StartSkillEffectCoolDown according to the sign of SkillEffectTime, so
 * opening the row resumes a running countdown.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using IdleXRoot;
using IdleXModel;
using IdleXGameData;
using System.Timers;
using System;
using System.Globalization;

namespace IdleXView
{
    /// <summary>
    /// One row of the manager overview: avatar, level, the income share of the linked business
    /// (business rows only) and the manager's skill button with its duration or cooldown countdown.
    /// </summary>
    public class IdleXManagerOverviewItem : MonoBehaviour
    {
        [SerializeField] Image m_ImgAvator;
        [SerializeField] Image m_ImgAvatorBG;
        [SerializeField] Image m_ImgSkill;
        [SerializeField] TextMeshProUGUI m_TxtName;
        [SerializeField] TextMeshProUGUI m_TxtLevel;
        [SerializeField] TextMeshProUGUI m_TxtType;
        [SerializeField] TextMeshProUGUI m_TxtTotal;
        [SerializeField] TextMeshProUGUI m_TxtPercent;

        [SerializeField] TextMeshProUGUI m_TxtSkillTip;
        [SerializeField] TextMeshProUGUI m_TxtSkillTime;
        [SerializeField] TextMeshProUGUI m_TxtSkillValue;
        [SerializeField] TextMeshProUGUI m_TxtSkillName;

        [SerializeField] Button m_BtnSkill;
        [SerializeField] GameObject m_GOSkill;
        [SerializeField] GameObject m_GOTotal;

        [SerializeField] Image m_ImageProgress;

        /// <summary>
        /// Avatar instance created in RefreshUI; it is destroyed before a new one is made, so a
        /// reused row holds one avatar.
        /// </summary>
        GameObject m_ObjAvator;
        
        ManagerType mManagerType;
        IdleXManagerData mCurrentManagerData;
        IdleXWorkerData mCurrentWorkerData;
        /// <summary>
        /// 1-based business number; the worker list index used everywhere is WorkerLayer - 1.
        /// </summary>
        public int WorkerLayer = 1;
        /// <summary>
        /// Sum of all businesses' income, set by the caller before InitView; divisor for the
        /// percent text.
        /// </summary>
        public double WorkerTotal = 0;

        /// <summary>
        /// Can be called again on a reused row; the old manager's skill-tick and income handlers
        /// are detached first so two managers never drive one row. A null manager hides level,
        /// skill icon and skill panel, as in the prefab.
        /// </summary>
        public void InitView(IdleXManagerData managerData, ManagerType managerType,int layer = 1)
        {
            WorkerLayer = layer;
            mManagerType = managerType;
            // Removing a handler that was never added has no effect in C#, so detaching
            // RefreshTotalCreate here also works for non-business rows.
            if(mCurrentManagerData != null)
            {
                mCurrentManagerData.OnSkillCoroutineAction -= OnSkillCoroutineAction;
                mCurrentManagerData.OnSkillEffectChange -= RefreshTotalCreate;
            }
            mCurrentManagerData = managerData;
            // Type text and income share are filled for null managers too, so an unmanaged
            // business still shows its level and income.
            InitTypeText();
            InitTotalCreate();
            if (mCurrentManagerData!=null)
            {
                // Only the tick handler is attached here; RefreshTotalCreate is attached in
                // InitTotalCreate for business rows only.
                mCurrentManagerData.OnSkillCoroutineAction += OnSkillCoroutineAction;
                m_TxtLevel.gameObject.SetActive(true);
                m_ImgSkill.gameObject.SetActive(true);
                m_GOSkill.gameObject.SetActive(true);
                RefreshUI();
            }
            else
            {
                m_TxtLevel.gameObject.SetActive(false);
                m_ImgSkill.gameObject.SetActive(false);
                m_GOSkill.gameObject.SetActive(false);
            }
        }

        // ReSharper disable once UnusedMember.Local
        void OnDestroy()
        {
            if (mCurrentManagerData != null)
            {
                mCurrentManagerData.OnSkillCoroutineAction -= OnSkillCoroutineAction;
            }
            // Only business rows subscribe RefreshTotalCreate, so only they unsubscribe it here.
            if (mManagerType == ManagerType.Worker && mCurrentManagerData!=null)
            {
                mCurrentManagerData.OnSkillEffectChange -= RefreshTotalCreate;
            }
        }

        /// <summary>
        /// A business row reads the worker data at WorkerLayer - 1 and needs WorkerTotal already
        /// set, because RefreshTotalCreate divides by it.
        /// </summary>
        void InitTotalCreate()
        {
            if (mManagerType == ManagerType.Worker)
            {
                if(mCurrentManagerData!=null)
                {
                    mCurrentManagerData.OnSkillEffectChange += RefreshTotalCreate;
                }
                mCurrentWorkerData = IdleXUserDataController.Instance.GetUserData().WorkerDataModle.WorkerDataList[WorkerLayer - 1];
                m_GOTotal.SetActive(true);
                RefreshTotalCreate();
            }
            else
            {
                m_GOTotal.SetActive(false);
            }
        }

        void RefreshTotalCreate()
        {
            // Income is computed with the current manager, whose skill can change it, hence the
            // refresh on OnSkillEffectChange.
            m_TxtTotal.text = GameUtil.NumberUnit.MinifyFormat(mCurrentWorkerData.GetTotalCreater(mCurrentManagerData)) + "/s";
            // E.g. 250/s out of a WorkerTotal of 1000 gives 0.25, shown as "25%".
            double percent = mCurrentWorkerData.GetTotalCreater(mCurrentManagerData) / WorkerTotal;
            // Values under 0.0001 are raised to it, so a business with zero income shows "0.01%"
            // instead of "0%".
            percent = percent < 0.0001 ? 0.0001 : percent;
            m_TxtPercent.text = percent.ToString("0.##%",CultureInfo.InvariantCulture);
        }

        void InitTypeText()
        {
            // Only these three types set the text; any other value leaves m_TxtType as it was.
            switch (mManagerType)
            {
                case ManagerType.Customer:
                    m_TxtType.text = ("Market Level " + IdleXUserDataController.Instance.GetUserData().CustomerDataModel.CustomerData.CustomerLevel);
                    break;
                case ManagerType.Elevator:
                    m_TxtType.text = ("Elevator Level " + IdleXUserDataController.Instance.GetUserData().ElevatorDataModel.ElevatorData.ElevatorLevel);
                    break;
                case ManagerType.Worker:
                    m_TxtType.text = ("Business " + WorkerLayer+" Level " + IdleXUserDataController.Instance.GetUserData().WorkerDataModle.WorkerDataList[WorkerLayer - 1].WorkerLevel);
                    break;
            }
        }

        void RefreshUI()
        {
            m_TxtName.text = mCurrentManagerData.Name;
            m_TxtLevel.text = mCurrentManagerData.Level.ToString();

            // The level as an int picks background, avatar prefab and level color; e.g. level 3
            // loads "ix_manager_avator_3" and "ManagerView/ManagerAvator3".
            m_ImgAvatorBG.sprite = GameUtil.SpriteLoadHelper.LoadSprite("ManagerView", "ix_manager_avator_" + (int)mCurrentManagerData.Level);
            if (m_ObjAvator)
            {
                Destroy(m_ObjAvator);
            }
            m_ObjAvator = Instantiate(AssetUtils.GetPrefabView("ManagerView/ManagerAvator" + (int)mCurrentManagerData.Level, true), m_ImgAvatorBG.transform);


            m_TxtLevel.color = ColorUtil.HexToColor(IdleXManagerTextColor.ManagerTextColor[(int)mCurrentManagerData.Level]);
            // Status runs before the button so the progress panel's visibility is settled first.
            RefreshSkillStatus();
            RefreshSkillButton();
        }

        void RefreshSkillButton()
        {
            // SkillEffectTime 0 means the skill can be started; any other value, active or cooling
            // down, disables the button.
            if (mCurrentManagerData.SkillEffectTime == 0)
            {
                m_ImgSkill.sprite = GameUtil.SpriteLoadHelper.LoadSprite("ManagerView", "ix_manager_effect_" + mCurrentManagerData.SkillEffectId + "_enable");
                m_BtnSkill.interactable = true;
                // Old listeners are cleared first, otherwise each refresh would add another
                // handler and one click would call StartSkillEffect several times.
                m_BtnSkill.onClick.RemoveAllListeners();
                m_BtnSkill.onClick.AddListener(() =>
                {
                    HQSound.PlaySound("IdleXButtonSound");
                    EventLogger.Instance.LogEvent("dialog_overview", "action", "activate");
                    // The button is disabled and the icon swapped at once, before the first tick
                    // from the manager arrives.
                    m_BtnSkill.interactable = false;
                    m_ImgSkill.sprite = GameUtil.SpriteLoadHelper.LoadSprite("ManagerView", "ix_manager_effect_" + mCurrentManagerData.SkillEffectId + "_disable");
                    mCurrentManagerData.StartSkillEffect(IdleXGameDataController.Instance);
                });
            }else{
                m_BtnSkill.interactable = false;
                m_ImgSkill.sprite = GameUtil.SpriteLoadHelper.LoadSprite("ManagerView", "ix_manager_effect_" + mCurrentManagerData.SkillEffectId + "_disable");
            }
        }

        void OnSkillCoroutineAction(int seconds)
        {
            // A zero tick does not update the countdown; it re-reads the manager's state through
            // RefreshSkillStatus and RefreshSkillButton.
            if (seconds == 0)
            {
                RefreshSkillStatus();
                RefreshSkillButton();
            }
            else
            {
                // The first nonzero tick after the panel was hidden shows it and refreshes the
                // button once; later ticks only update texts and fill.
                if (!m_ImageProgress.transform.parent.gameObject.activeSelf)
                {
                    m_ImageProgress.transform.parent.gameObject.SetActive(true);
                    RefreshSkillButton();
                }
                // Positive seconds are the active duration, negative seconds the cooldown shown as
                // "Ready in".
                if (seconds > 0)
                {
                    m_TxtSkillTip.text = "Duration:";
                    m_TxtSkillValue.color = ColorUtil.HexToColor("#FFDC54");
                    m_TxtSkillName.color = ColorUtil.HexToColor("#FFDC54");
                }
                else
                {
                    m_TxtSkillTip.text = "Ready in";
                    m_TxtSkillValue.color = ColorUtil.HexToColor(IdleXManagerTextColor.ManagerTextColor[(int)mCurrentManagerData.Level]);
                    m_TxtSkillName.color = ColorUtil.HexToColor("#A5E3FF");
                }
                // The text uses the magnitude while the progress keeps the sign to pick active or
                // cooldown fill.
                RefreshSkillTimeText(Math.Abs(seconds));
                RefreshSkillTimeProgress(seconds);
            }
        }

        void RefreshSkillTimeText(int seconds)
        {
            // 125 gives "2m5s", 60 gives "1m", 45 gives "45s" and 0 gives an empty string.
            m_TxtSkillTime.text = (seconds / 60 > 0 ? seconds / 60 + "m" : string.Empty) + (seconds % 60 > 0 ? seconds % 60 + "s" : string.Empty);
        }

        void RefreshSkillTimeProgress(int seconds)
        {
            if (seconds > 0)
            {
                m_ImageProgress.color = ColorUtil.HexToColor("#FECB3B");
                // Active fill drains toward 0; 15 seconds left of a 30-second skill gives 0.5.
                m_ImageProgress.fillAmount = (float)seconds / mCurrentManagerData.SkillActiveTime;
            }
            else
            {
                m_ImageProgress.color = ColorUtil.HexToColor("#436DAB");
                // Cooldown fill grows toward 1; with a 60-second cooldown and seconds -45 it is
                // |60 - 45| / 60 = 0.25.
                m_ImageProgress.fillAmount = (float)Math.Abs(mCurrentManagerData.SkillCooldown + seconds) / mCurrentManagerData.SkillCooldown;
            }
        }

        void RefreshSkillStatus()
        {
            m_TxtSkillValue.color = ColorUtil.HexToColor(IdleXManagerTextColor.ManagerTextColor[(int)mCurrentManagerData.Level]);
            // Values above 1 show as a multiplier such as "3x"; others as a reduction, e.g. 0.75
            // gives "-25%".
            m_TxtSkillValue.text = mCurrentManagerData.SkillValueX > 1 ? mCurrentManagerData.SkillValueX + "x" : "-" + (1 - mCurrentManagerData.SkillValueX) * 100 + "%";
            // SkillEffectId is 1-based, hence the -1 into ManagerEffectDataList.
            m_TxtSkillName.text = IdleXGameDataController.Instance.GetGameData().ManagerEffectDataList[mCurrentManagerData.SkillEffectId - 1].Name;
            // Ready state shows the full active time as the duration and hides the progress panel.
            if (mCurrentManagerData.SkillEffectTime == 0)
            {
                m_TxtSkillTip.text = "Duration:";
                m_TxtSkillTime.color = ColorUtil.HexToColor(IdleXManagerTextColor.ManagerTextColor[(int)mCurrentManagerData.Level]);
                RefreshSkillTimeText(mCurrentManagerData.SkillActiveTime);
                m_ImageProgress.transform.parent.gameObject.SetActive(false);
            }
            else
            {
                m_TxtSkillTime.color = ColorUtil.HexToColor(IdleXManagerTextColor.ManagerTextColor[(int)mCurrentManagerData.Level]);
                // A nonzero state restarts the tick of its phase so the countdown continues, and
                // the progress panel is shown.
                if(mCurrentManagerData.SkillEffectTime > 0)
                {
                    mCurrentManagerData.StartSkillEffect(IdleXGameDataController.Instance);
                }
                else
                {
                    mCurrentManagerData.StartSkillEffectCoolDown(IdleXGameDataController.Instance);
                }
                m_ImageProgress.transform.parent.gameObject.SetActive(true);
            }

        }
    }

}
