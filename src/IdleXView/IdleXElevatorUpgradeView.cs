/*
 * Runs the elevator upgrade dialog. It reads the elevator's level and stats from the user data and
 * prices an upgrade of 1, 10, 50 or as many levels as cash allows, using the game data table. It
 * then shows current stats, gains, cost and super-cash boost progress. Each full refresh goes
 * through RefreshView, which rereads the data and sets the level count for the chosen mode. It
 * then computes cost, texts, button state, next boost and progress in that order, because each
 * later step reads fields the earlier ones set. Cash changes and manager skill changes arrive
 * through events subscribed in Awake and removed in OnDestroy, and the upgrade button upgrades
 * once or, when held, repeatedly at a shrinking interval.
 */
using GameUtil;
using IdleXGameData;
using IdleXModel;
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
namespace IdleXView
{
    public class IdleXElevatorUpgradeView : MonoBehaviour
    {
        [SerializeField] private TextMeshProUGUI m_TxtTotalCurrent;
        [SerializeField] private TextMeshProUGUI m_TxtTotalAdd;
        [SerializeField] private TextMeshProUGUI m_TxtMovementSpeedCurrent;
        [SerializeField] private TextMeshProUGUI m_TxtMovementSpeedAdd;
        [SerializeField] private TextMeshProUGUI m_TxtLoadingSpeedCurrent;
        [SerializeField] private TextMeshProUGUI m_TxtLoadingSpeedAdd;
        [SerializeField] private TextMeshProUGUI m_TxtLoadCurrent;
        [SerializeField] private TextMeshProUGUI m_TxtLoadAdd;

        [SerializeField] private Button m_BtnUpgrade;
        [SerializeField] private Button m_BtnBack;
        [SerializeField] private Button m_BtnUp1;
        [SerializeField] private Button m_BtnUp10;
        [SerializeField] private Button m_BtnUp50;
        [SerializeField] private Button m_BtnUpMax;

        [SerializeField] private TextMeshProUGUI m_TxtTitle;
        [SerializeField] private TextMeshProUGUI m_TxtCost;
        [SerializeField] private TextMeshProUGUI m_TxtLevelUpNum;

        [SerializeField] private TextMeshProUGUI m_TxtSuperCash;
        [SerializeField] private TextMeshProUGUI m_TxtNextBoostLevel;
        [SerializeField] private Image m_ImgWillUpgradeProgress;
        [SerializeField] private Image m_ImgCurrentLevelProgress;

        /// <summary>
        /// Static, so the chosen multiplier survives closing and reopening the dialog, and Start
        /// applies it to the new instance.
        /// </summary>
        private static IdleXUpgradeLevelType mIdleXUpgradeLevelType;
        private int mCurrentElevatorLevel = 1;
        /// <summary>
        /// Number of levels the pending upgrade adds. CalculateCost cuts it at the table's end and,
        /// in LVMAX mode, sets it from cash.
        /// </summary>
        private int mUpgradeLevelNum = 1;
        private IdleXElevatorData mCurrentIXElevatorData;
        private IdleXElevatorData mNextIXElevatorData;
        /// <summary>
        /// Levels of the previous and next rows flagged BoostCash. CalculateNextBoost sets them,
        /// and the progress bars and AddSuperCash read them.
        /// </summary>
        private int mLastBoostLevel;
        private int mNextBoostLevel;

        /// <summary>
        /// Total price of the pending levels. A value of 0 means no level can be added, which
        /// InitViewValue shows as Max and InitUpgradeButtonStatus treats as disabled.
        /// </summary>
        private double mRealCost;
        private IdleXManagerData mManagerData;

        private void Awake()
        {
            Singleton<EventLogger>.Instance.LogEvent("dialog_upgrade_elevator", "action", "show");

            Singleton<IdleXUserDataController>.Instance.OnCashChanged += OnCashChanged;
            mManagerData = Singleton<IdleXUserDataController>.Instance.GetUserData().ManagerDataModel.AssignElevatorManagerData;
            // The skill handler is attached only if the skill is on at this moment. OnDestroy
            // detaches it whenever manager data exists.
            if (mManagerData != null && mManagerData.isSkillOn)
            {
                mManagerData.OnSkillEffectChange += RefreshView;
            }
            InitUpgradeButtonEvent();
            InitData();
        }
        private void OnDestroy()
        {
            Singleton<IdleXUserDataController>.Instance.OnCashChanged -= OnCashChanged;
            if (mManagerData != null)
            {
                mManagerData.OnSkillEffectChange -= RefreshView;
            }
        }
        private void Start()
        {
            m_BtnBack.onClick.AddListener(() =>
            {
                HQSound.PlaySound("IdleXButtonSound", false, 1);
                IdleXWindowManager.CloseView("UpgradeView/IdleXElevatorUpgradeView", null);
            });
            InitUpgradeButton();
        }
        private void ProcessTextColor()
        {
            if (mManagerData != null && mManagerData.isSkillOn)
            {
                var id = mManagerData.SkillEffectId;
                switch (id)
                {
                    case 16:
                        m_TxtCost.color = ColorUtil.HexToColor("#FFDC54");
                        break;
                }
            }
            else
            {
                m_TxtCost.color = Color.white;
            }
        }
        private void InitUpgradeButton()
        {
            // Both press and pointer enter select a multiplier, so sliding onto a button also
            // switches the mode.
            var upLVOneListener = m_BtnUp1.gameObject.AddComponent<EventTriggerListener>();
            upLVOneListener.onDown = delegate (GameObject go)
              {
                  ChangeUpgradeTypeButton(IdleXUpgradeLevelType.LV1);
              };
            upLVOneListener.onEnter = delegate (GameObject go)
              {
                  ChangeUpgradeTypeButton(IdleXUpgradeLevelType.LV1);
              };

            var upLVTenListener = m_BtnUp10.gameObject.AddComponent<EventTriggerListener>();
            upLVTenListener.onDown = delegate (GameObject go)
              {
                  ChangeUpgradeTypeButton(IdleXUpgradeLevelType.LV10);
              };
            upLVTenListener.onEnter = delegate (GameObject go)
              {
                  ChangeUpgradeTypeButton(IdleXUpgradeLevelType.LV10);
              };

            var upLVFiftyListener = m_BtnUp50.gameObject.AddComponent<EventTriggerListener>();
            upLVFiftyListener.onDown = delegate (GameObject go)
              {
                  ChangeUpgradeTypeButton(IdleXUpgradeLevelType.LV50);
              };
            upLVFiftyListener.onEnter = delegate (GameObject go)
              {
                  ChangeUpgradeTypeButton(IdleXUpgradeLevelType.LV50);
              };

            var upLVMaxListener = m_BtnUpMax.gameObject.AddComponent<EventTriggerListener>();
            upLVMaxListener.onDown = delegate (GameObject go)
              {
                  ChangeUpgradeTypeButton(IdleXUpgradeLevelType.LVMAX);
              };
            upLVMaxListener.onEnter = delegate (GameObject go)
              {
                  ChangeUpgradeTypeButton(IdleXUpgradeLevelType.LVMAX);
              };

            // Applies the mode kept in the static field, which also performs the dialog's first
            // full refresh.
            ChangeUpgradeTypeButton(mIdleXUpgradeLevelType);
        }
        private void ChangeUpgradeTypeButton(IdleXUpgradeLevelType type)
        {
            mIdleXUpgradeLevelType = type;
            RefreshView();
            // The first child of each multiplier button serves as its selection marker, and only
            // the selected mode's marker is shown.
            m_BtnUp1.transform.GetChild(0).gameObject.SetActive(mIdleXUpgradeLevelType == IdleXUpgradeLevelType.LV1);
            m_BtnUp10.transform.GetChild(0).gameObject.SetActive(mIdleXUpgradeLevelType == IdleXUpgradeLevelType.LV10);
            m_BtnUp50.transform.GetChild(0).gameObject.SetActive(mIdleXUpgradeLevelType == IdleXUpgradeLevelType.LV50);
            m_BtnUpMax.transform.GetChild(0).gameObject.SetActive(mIdleXUpgradeLevelType == IdleXUpgradeLevelType.LVMAX);
        }
        private void RefreshView()
        {
            InitData();
            // LVMAX starts at 0 because CalculateCost counts levels up from the current value
            // until cash runs out.
            switch (mIdleXUpgradeLevelType)
            {
                case IdleXUpgradeLevelType.LV1:
                    mUpgradeLevelNum = 1;
                    break;
                case IdleXUpgradeLevelType.LV10:
                    mUpgradeLevelNum = 10;
                    break;
                case IdleXUpgradeLevelType.LV50:
                    mUpgradeLevelNum = 50;
                    break;
                case IdleXUpgradeLevelType.LVMAX:
                    mUpgradeLevelNum = 0;
                    break;
            }
            // CalculateCost must come first: the texts, button state, boost preview and progress
            // bars all read the count and price it settles.
            CalculateCost();
            InitViewValue();
            InitUpgradeButtonStatus();
            CalculateNextBoost();
            RefreshSuperCashProgressView();
            ProcessTextColor();
        }
        private void InitUpgradeButtonStatus()
        {
            // A zero cost means the table's last level is reached, so the button stays disabled
            // even with cash.
            var isUpgradable = mRealCost > 0 && Singleton<IdleXUserDataController>.Instance.GetUserCommonData().GetCurrentCash() >= mRealCost;
            m_BtnUpgrade.interactable = isUpgradable;
        }
        private void InitUpgradeButtonEvent()
        {
            var upgradeListener = m_BtnUpgrade.gameObject.AddComponent<EventTriggerListener>();
            // Pressing starts the coroutine, which waits 0.2 s and then repeats upgrades while the
            // listener reports a long click. On release, one more upgrade runs if it was a long
            // click and the button is still enabled.
            upgradeListener.onDown += (gameObject) =>
            {
                HQSound.PlaySound("IdleXButtonSound", false, 1);
                StartCoroutine(DoAutoUpgrade());
            };
            upgradeListener.onUp += (gameObject) =>
              {
                  if (m_BtnUpgrade.gameObject.GetComponent<EventTriggerListener>().IsLongClick && m_BtnUpgrade.interactable)
                  {
                      DoUpgrade();
                  }
              };
        }
        private void DoUpgrade()
        {
            Singleton<EventLogger>.Instance.LogEvent("dialog_upgrade_elevator", "action", "upgrade");
            // The logged and tracked level is the target level, the current level plus the pending
            // count.
            Singleton<EventLogger>.Instance.LogEvent("dialog_upgrade_elevator", "level", "" + (mCurrentElevatorLevel + mUpgradeLevelNum));
            Singleton<IdleXXiBehaviorTrackHelper>.Instance.TrackUpgrade("elevator", mCurrentElevatorLevel + mUpgradeLevelNum);

            // AddSuperCash runs before ElevatorUpgrade because it reads the pre-upgrade level and
            // the boost levels computed for it.
            AddSuperCash();
            Singleton<IdleXUserDataController>.Instance.ElevatorUpgrade(mUpgradeLevelNum);
            // The charge uses the price from the last refresh. RefreshView then reprices from the
            // new level, which can disable the button and end the hold loop.
            Singleton<IdleXUserDataController>.Instance.ChangeCash(false, mRealCost);
            RefreshView();
        }

        private IEnumerator DoAutoUpgrade()
        {
            // The delay between held upgrades shrinks by 0.05 s per step: 0.2, 0.15, 0.1, 0.05.
            // Once it is no longer positive it stops shrinking, and a negative value yields null,
            // giving one upgrade per frame.
            float autoUpgradeTime = 0.2f;
            yield return new WaitForSeconds(autoUpgradeTime);

            while (m_BtnUpgrade.gameObject.GetComponent<EventTriggerListener>().IsLongClick && m_BtnUpgrade.interactable)
            {
                DoUpgrade();
                yield return autoUpgradeTime < 0 ? null : new WaitForSeconds(autoUpgradeTime);
                if (autoUpgradeTime > 0)
                {
                    autoUpgradeTime -= 0.05f;
                }
            }
        }

        /// <summary>
        /// In LVMAX mode the affordable count depends on cash, so the count is reset to 0 and
        /// recomputed with its boost preview. Other modes keep their fixed count and only update
        /// the button state and texts.
        /// </summary>
        private void OnCashChanged()
        {
            if (mIdleXUpgradeLevelType == IdleXUpgradeLevelType.LVMAX)
            {
                mUpgradeLevelNum = 0;
                CalculateCost();
                CalculateNextBoost();
                RefreshSuperCashProgressView();
            }

            InitUpgradeButtonStatus();
            InitViewValue();
        }

        private void InitData()
        {
            mCurrentElevatorLevel = Singleton<IdleXUserDataController>.Instance.GetUserData().ElevatorDataModel.ElevatorData.ElevatorLevel;
            mCurrentIXElevatorData = Singleton<IdleXUserDataController>.Instance.GetUserData().ElevatorDataModel.ElevatorData;
            // Stores the manager-adjusted total on the elevator data object, so InitViewValue can
            // show it and subtract it from the target row's total.
            mCurrentIXElevatorData.TotalTrans = mCurrentIXElevatorData.GetTotalTrans(mManagerData);
        }

        private void InitViewValue()
        {
            m_TxtTitle.text = "ELEVATOR LEVEL " + mCurrentElevatorLevel;
            m_TxtLevelUpNum.text = "Level up x" + mUpgradeLevelNum;

            m_TxtTotalCurrent.text = NumberUnit.MinifyFormat(mCurrentIXElevatorData.TotalTrans) + "/s";
            m_TxtMovementSpeedCurrent.text = NumberUnit.MinifyFormat(mCurrentIXElevatorData.GetMovementSpeedRate(mManagerData));
            m_TxtLoadingSpeedCurrent.text = NumberUnit.MinifyFormat(mCurrentIXElevatorData.GetLoadingSpeed(mManagerData)) + "/s";
            m_TxtLoadCurrent.text = NumberUnit.MinifyFormat(mCurrentIXElevatorData.GetLoadMax(mManagerData));
            // At the last level, the gain texts are hidden and the cost reads Max. The cost text
            // moves to x 0 and its first child is hidden.
            if (mRealCost == 0)
            {
                m_TxtTotalAdd.gameObject.SetActive(false);
                m_TxtMovementSpeedAdd.gameObject.SetActive(false);
                m_TxtLoadingSpeedAdd.gameObject.SetActive(false);
                m_TxtLoadAdd.gameObject.SetActive(false);

                m_TxtCost.text = "Max";
                m_TxtCost.transform.localPosition = new Vector2(0, m_TxtCost.transform.localPosition.y);
                m_TxtCost.transform.GetChild(0).gameObject.SetActive(false);
            }
            else
            {
                m_TxtCost.text = NumberUnit.MinifyFormat(mRealCost);
                // Table rows are indexed by level minus one, so level 5 with x10 reads index 14,
                // the row for level 15. The gains shown are that row's values minus the current
                // ones.
                mNextIXElevatorData = MonoSingleton<IdleXGameDataController>.Instance.GetGameData().ElevatorDataList[mCurrentElevatorLevel - 1 + mUpgradeLevelNum];
                mNextIXElevatorData.TotalTrans = mNextIXElevatorData.GetTotalTrans(mManagerData);
                m_TxtTotalAdd.text = "+" + NumberUnit.MinifyFormat(mNextIXElevatorData.TotalTrans - mCurrentIXElevatorData.TotalTrans);
                m_TxtMovementSpeedAdd.text = "+" + NumberUnit.MinifyFormat(mNextIXElevatorData.GetMovementSpeedRate(mManagerData) - mCurrentIXElevatorData.GetMovementSpeedRate(mManagerData));
                m_TxtLoadingSpeedAdd.text = "+" + NumberUnit.MinifyFormat(mNextIXElevatorData.GetLoadingSpeed(mManagerData) - mCurrentIXElevatorData.GetLoadingSpeed(mManagerData));
                m_TxtLoadAdd.text = "+" + NumberUnit.MinifyFormat(mNextIXElevatorData.GetLoadMax(mManagerData) - mCurrentIXElevatorData.GetLoadMax(mManagerData));
            }
        }
        private void CalculateCost()
        {
            mRealCost = 0;
            if (mIdleXUpgradeLevelType == IdleXUpgradeLevelType.LVMAX)
            {
                // The end check sits at the top, so at the last level the loop breaks before
                // adding anything, leaving count 0 and cost 0. Each step's price comes from the
                // row of the level being reached. For example, at level 3 of 5 with 100 cash and
                // costs 30 and 40, the count becomes 2 at 70, and the table end stops the loop.
                do
                {
                    if (mCurrentElevatorLevel + mUpgradeLevelNum == MonoSingleton<IdleXGameDataController>.Instance.GetGameData().ElevatorDataList.Count)
                    {
                        break;
                    }
                    mUpgradeLevelNum++;
                    mRealCost += Cost(mCurrentElevatorLevel + mUpgradeLevelNum);
                } while (Singleton<IdleXUserDataController>.Instance.GetUserCommonData().GetCurrentCash() >= mRealCost);

                // This removes the unaffordable last step, turning 3 levels at 120 into 2 levels
                // at 70. With a single unaffordable level, it keeps 1 level so a price still shows
                // while the button stays disabled. Nothing is removed when cash covers the sum.
                if (mUpgradeLevelNum > 1 && Singleton<IdleXUserDataController>.Instance.GetUserCommonData().GetCurrentCash() < mRealCost)
                {
                    mRealCost -= Cost(mCurrentElevatorLevel + mUpgradeLevelNum);
                    mUpgradeLevelNum--;
                }
            }
            else
            {
                // Fixed modes ignore cash and only stop at the table's end. For example, at level
                // 48 of 50 with x10, levels 49 and 50 are added, then i=2 gives 48+2=50 and the
                // loop breaks, so the count becomes 2. InitUpgradeButtonStatus handles
                // affordability.
                var upgradeLevelNum = 0;
                for (var i = 0; i < mUpgradeLevelNum; i++)
                {
                    if (mCurrentElevatorLevel + i == MonoSingleton<IdleXGameDataController>.Instance.GetGameData().ElevatorDataList.Count)
                    {
                        break;
                    }
                    upgradeLevelNum++;
                    mRealCost += Cost(mCurrentElevatorLevel + upgradeLevelNum);
                }
                mUpgradeLevelNum = upgradeLevelNum;
            }
        }

        private double Cost(int level)
        {
            // The row's upgrade cost, with the manager data passed in, is multiplied by the global
            // difficulty factor.
            return MonoSingleton<IdleXGameDataController>.Instance.GetGameData().
                ElevatorDataList[level - 1].GetUpgradeCost(mManagerData) * IdleXGameDataCalculater.GetDifficulty();
        }

        private void CalculateNextBoost()
        {
            // At the last level, the super-cash reward and its parent are hidden. Setting last and
            // next to the same level makes RefreshSuperCashProgressView fill both bars.
            if (mCurrentElevatorLevel == MonoSingleton<IdleXGameDataController>.Instance.GetGameData().ElevatorDataList.Count)
            {
                m_TxtSuperCash.gameObject.SetActive(false);
                m_TxtSuperCash.transform.parent.gameObject.SetActive(false);
                m_TxtNextBoostLevel.text = "Max level reached.";
                mLastBoostLevel = mNextBoostLevel = mCurrentElevatorLevel;
            }
            else
            {
                // Scans backward from the current level's own row, so a current level that is
                // itself a boost level becomes the last boost. Index 0 is never checked, and if
                // nothing is found the previous value stays.
                for (int i = mCurrentElevatorLevel - 1; i > 0; i--)
                {
                    if (MonoSingleton<IdleXGameDataController>.Instance.GetGameData().ElevatorDataList[i].BoostCash)
                    {
                        mLastBoostLevel = i + 1;
                        break;
                    }
                }

                // The forward scan starts at index mLastBoostLevel, which is the row of the level
                // after the last boost.
                for (int j = mLastBoostLevel; j < MonoSingleton<IdleXGameDataController>.Instance.GetGameData().ElevatorDataList.Count; j++)
                {
                    if (MonoSingleton<IdleXGameDataController>.Instance.GetGameData().ElevatorDataList[j].BoostCash)
                    {
                        mNextBoostLevel = j + 1;
                        break;
                    }
                }
                m_TxtNextBoostLevel.text = "Next boost at level " + mNextBoostLevel + ".";

                // Each boost level is worth 5 super cash once the current base's PrestigeLevel is
                // above 0, otherwise 15.
                var superCashForPerLevel = Singleton<IdleXUserDataController>.Instance.GetUserCommonData().
                    BaseDataList[Singleton<IdleXUserDataController>.Instance.GetUserCommonData().CurrentIndex].PrestigeLevel > 0 ? 5 : 15;
                // The preview always includes one share for the next boost. It adds one more for
                // each flagged level after it, up to the target. For example, at level 8 with
                // boosts at 10 and 20 and x25 (target 33), it checks levels 11 to 33, finds 20 and
                // shows +30 at 15 per boost.
                var superAdd = superCashForPerLevel;
                if (mNextBoostLevel < mCurrentElevatorLevel + mUpgradeLevelNum)
                {
                    for (int i = mNextBoostLevel; i < mCurrentElevatorLevel + mUpgradeLevelNum; i++)
                    {
                        if (MonoSingleton<IdleXGameDataController>.Instance.GetGameData().ElevatorDataList[i].BoostCash)
                        {
                            superAdd += superCashForPerLevel;
                        }
                    }
                }

                m_TxtSuperCash.text = "+" + superAdd;
            }
        }

        private void AddSuperCash()
        {
            var superCashForPerLevel = Singleton<IdleXUserDataController>.Instance.GetUserCommonData().
                BaseDataList[Singleton<IdleXUserDataController>.Instance.GetUserCommonData().CurrentIndex].PrestigeLevel > 0 ? 5 : 15;
            var superAdd = 0;
            // Credits only boosts actually reached. Indices from next boost minus one to target
            // minus one cover the levels from the next boost through the target, inclusive.
            if (mNextBoostLevel <= mCurrentElevatorLevel + mUpgradeLevelNum)
            {
                for (int i = mNextBoostLevel - 1; i < mCurrentElevatorLevel + mUpgradeLevelNum; i++)
                {
                    if (MonoSingleton<IdleXGameDataController>.Instance.GetGameData().ElevatorDataList[i].BoostCash)
                    {
                        superAdd += superCashForPerLevel;
                    }
                }
                Singleton<IdleXUserDataController>.Instance.ChangeSuperCash(true, superAdd);
                var mainView = IdleXWindowManager.GetView("MainView/IdleXMainView").transform;
                // The super-cash burst animation starts at the reward text and heads to the
                // super-cash view inside the main view.
                CashExplosionAnimController.ExplosionSuperCash(mainView.GetComponentInChildren<IdleXMainSuperCashView>().transform, m_TxtSuperCash.transform.position);
            }
        }

        private void RefreshSuperCashProgressView()
        {
            var currentProgress = 0f;
            var willProgress = 0f;
            // Equal last and next levels occur at the last level, and both bars are shown full.
            if (mLastBoostLevel == mNextBoostLevel)
            {
                currentProgress = 1;
                willProgress = 1;
            }
            else
            {
                // Fractions of the span between boosts. For example, with last 10, next 20, level
                // 14 and x3, the current bar fills to 0.4 and the pending bar to 0.7.
                currentProgress = (mCurrentElevatorLevel - mLastBoostLevel) * 1f / (mNextBoostLevel - mLastBoostLevel);
                willProgress = (mCurrentElevatorLevel - mLastBoostLevel + mUpgradeLevelNum) * 1f / (mNextBoostLevel - mLastBoostLevel);
                // A full current bar is shown as empty, and the pending bar is capped at full when
                // the upgrade passes the next boost.
                currentProgress = currentProgress == 1f ? 0f : currentProgress;
                willProgress = willProgress > 1f ? 1f : willProgress;
            }

            m_ImgCurrentLevelProgress.fillAmount = currentProgress;
            m_ImgWillUpgradeProgress.fillAmount = willProgress;
        }
    }
}
