/*
 * Drives the market upgrade dialog. It reads the player's customer level from
 * IdleXUserDataController and the per-level table CustomerDataList from IdleXGameDataController.
 * It shows current stats beside the gain for a chosen step of 1, 10 or 50 levels, or as many
 * levels as cash allows, and applies upgrades through CustomerUpgrade and ChangeCash. Most changes
 * go through RefreshView, which reloads the level, turns the step into a level count, prices it,
 * fills the texts, sets the button and recomputes the super cash boost preview and progress bars,
 * each step reading fields set by the one before. Cash changes take a lighter path through
 * OnCashChanged.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using GameUtil;
using IdleXGameData;
using IdleXModel;
using TMPro;

namespace IdleXView
{
    /// <summary>
    /// Awake wires the cash and skill events and loads data before Start builds the step buttons,
    /// whose first selection performs the first full refresh; OnDestroy removes both handlers.
    /// </summary>
    public class IdleXCustomerUpgradeView : MonoBehaviour
    {
        // 数据
        private int mCurrentCustomerLevel = 1;
        /// <summary>
        /// Levels the pending upgrade covers; RefreshView sets it from the step type (0 for LVMAX),
        /// and CalculateCost then clamps or grows it to the number actually priced.
        /// </summary>
        private int mUpgradeLevelNum = 1;
        /// <summary>
        /// Static, so the selected step is shared by every instance of this view and is still
        /// selected the next time the dialog opens.
        /// </summary>
        private static IdleXUpgradeLevelType mIdleXUpgradeLevelType = IdleXUpgradeLevelType.LV1;

        /// <summary>
        /// Live customer data of the player's current level, reloaded by InitData; the stats of
        /// mNextIXCustomerData, the table entry for the target level, are compared against it.
        /// </summary>
        private IdleXCustomerData mCurrentIXCustomerData;
        private IdleXCustomerData mNextIXCustomerData;
        /// <summary>
        /// Levels of the most recent and the next entry with BoostCash, set by CalculateNextBoost
        /// and read by AddSuperCash and the progress bars; both equal the current level at the top
        /// of the table.
        /// </summary>
        private int mLastBoostLevel;
        private int mNextBoostLevel;

        // View
        [SerializeField]
        private TextMeshProUGUI m_TxtTotalCurrent;
        [SerializeField]
        private TextMeshProUGUI m_TxtTotalAdd;
        [SerializeField]
        private TextMeshProUGUI m_TxtCustomersCurrent;
        [SerializeField]
        private TextMeshProUGUI m_TxtCustomersAdd;
        [SerializeField]
        private TextMeshProUGUI m_TxtLoadPerCustomerCurrent;
        [SerializeField]
        private TextMeshProUGUI m_TxtLoadPerCustomerAdd;
        [SerializeField]
        private TextMeshProUGUI m_TxtLoadingSpeedCurrent;
        [SerializeField]
        private TextMeshProUGUI m_TxtLoadingSpeedAdd;
        [SerializeField]
        private TextMeshProUGUI m_TxtWalkingSpeedCurrent;
        [SerializeField]
        private TextMeshProUGUI m_TxtWalkingSpeedAdd;
        [SerializeField]
        private Button m_BtnUpgrade;
        [SerializeField]
        private Button m_BtnBack;
        [SerializeField]
        private Button m_BtnUp1;
        [SerializeField]
        private Button m_BtnUp10;
        [SerializeField]
        private Button m_BtnUp50;
        [SerializeField]
        private Button m_BtnUpMax;
        [SerializeField]
        private TextMeshProUGUI m_TxtTitle;
        [SerializeField]
        private TextMeshProUGUI m_TxtCost;
        [SerializeField]
        private TextMeshProUGUI m_TxtLevelUpNum;
        [SerializeField]
        private TextMeshProUGUI m_TxtSuperCash;
        [SerializeField]
        private TextMeshProUGUI m_TxtNextBoostLevel;
        [SerializeField]
        private Image m_ImgWillUpgradeProgress;
        [SerializeField]
        private Image m_ImgCurrentLevelProgress;

        /// <summary>
        /// Summed price of the pending levels from CalculateCost; 0 means no level is left to buy,
        /// which InitViewValue shows as Max and InitUpgradeButtonStatus treats as disabled.
        /// </summary>
        private double mRealCost;
        /// <summary>
        /// Manager assigned to customers, possibly null; it is passed into every stat and cost
        /// getter, so its skill changes the numbers shown.
        /// </summary>
        private IdleXManagerData mManagerData;

        private void Awake()
        {
            Singleton<EventLogger>.Instance.LogEvent("dialog_upgrade_market", "action", "show", null);
            Singleton<IdleXUserDataController>.Instance.OnCashChanged += OnCashChanged;
            mManagerData = Singleton<IdleXUserDataController>.Instance.GetUserData().ManagerDataModel.AssignCustomerManagerData;
            // RefreshView is hooked only if the skill is on when the view opens; OnDestroy unhooks
            // it either way, which is harmless for a handler never added.
            if (mManagerData != null && mManagerData.isSkillOn)
            {
                mManagerData.OnSkillEffectChange += RefreshView;
            }
            InitUpgradeButtonEvent();
            // Loads mCurrentIXCustomerData here so it is set even if a cash change reaches
            // InitViewValue before Start's first RefreshView.
            InitData();
        }

        void OnDestroy()
        {
            Singleton<IdleXUserDataController>.Instance.OnCashChanged -= OnCashChanged;
            if (mManagerData != null)
            {
                mManagerData.OnSkillEffectChange -= RefreshView;
            }
        }
        // Use this for initialization
        void Start()
        {
            m_BtnBack.onClick.AddListener(() =>
            {
                HQSound.PlaySound("IdleXButtonSound", false, 1f);
                IdleXWindowManager.CloseView("UpgradeView/IdleXCustomerUpgradeView", null);
            });
            // Its last call selects the stored step and so performs the first full refresh.
            InitUpgradeButton();
        }

        /// <summary>
        /// With the skill on, effect id 3 tints the cost text with the given hex color and other
        /// ids leave the color unchanged; with the skill off or no manager it is white.
        /// </summary>
        private void ProcessTextColor()
        {
            if (mManagerData != null && mManagerData.isSkillOn)
            {
                switch (mManagerData.SkillEffectId)
                {
                    case 3:
                        m_TxtCost.color = ColorUtil.HexToColor("#FFDC54");
                        break;
                    default:
                        break;
                }
            }
            else
            {
                m_TxtCost.color = Color.white;
            }
        }

        /// <summary>
        /// 初始化升级按钮
        /// </summary>
        private void InitUpgradeButton()
        {
            // Both press and pointer-enter select a step, so sliding a held pointer across the
            // buttons also switches it.
            var lv1ButtonTrigger = m_BtnUp1.gameObject.AddComponent<EventTriggerListener>();
            lv1ButtonTrigger.onDown = (GameObject go) =>
            {
                ChangeUpgradeTypeButton(IdleXUpgradeLevelType.LV1);
            };
            lv1ButtonTrigger.onEnter = (GameObject go) =>
            {
                ChangeUpgradeTypeButton(IdleXUpgradeLevelType.LV1);
            };
            var lv10ButtonTrigger = m_BtnUp10.gameObject.AddComponent<EventTriggerListener>();
            lv10ButtonTrigger.onDown = (GameObject go) =>
            {
                ChangeUpgradeTypeButton(IdleXUpgradeLevelType.LV10);
            };
            lv10ButtonTrigger.onEnter = (GameObject go) =>
            {
                ChangeUpgradeTypeButton(IdleXUpgradeLevelType.LV10);
            };
            var lv50ButtonTrigger = m_BtnUp50.gameObject.AddComponent<EventTriggerListener>();
            lv50ButtonTrigger.onDown = (GameObject go) =>
            {
                ChangeUpgradeTypeButton(IdleXUpgradeLevelType.LV50);
            };
            lv50ButtonTrigger.onEnter = (GameObject go) =>
            {
                ChangeUpgradeTypeButton(IdleXUpgradeLevelType.LV50);
            };
            var lvMaxButtonTrigger = m_BtnUpMax.gameObject.AddComponent<EventTriggerListener>();
            lvMaxButtonTrigger.onDown = (GameObject go) =>
            {
                ChangeUpgradeTypeButton(IdleXUpgradeLevelType.LVMAX);
            };
            lvMaxButtonTrigger.onEnter = (GameObject go) =>
            {
                ChangeUpgradeTypeButton(IdleXUpgradeLevelType.LVMAX);
            };
            ChangeUpgradeTypeButton(mIdleXUpgradeLevelType);
        }

        /// <summary>
        /// 切换升级按钮
        /// </summary>
        /// <param name="type"></param>
        private void ChangeUpgradeTypeButton(IdleXUpgradeLevelType type)
        {
            mIdleXUpgradeLevelType = type;
            RefreshView();
            // The first child of each step button is active only on the chosen step's button.
            m_BtnUp1.transform.GetChild(0).gameObject.SetActive(mIdleXUpgradeLevelType == IdleXUpgradeLevelType.LV1);
            m_BtnUp10.transform.GetChild(0).gameObject.SetActive(mIdleXUpgradeLevelType == IdleXUpgradeLevelType.LV10);
            m_BtnUp50.transform.GetChild(0).gameObject.SetActive(mIdleXUpgradeLevelType == IdleXUpgradeLevelType.LV50);
            m_BtnUpMax.transform.GetChild(0).gameObject.SetActive(mIdleXUpgradeLevelType == IdleXUpgradeLevelType.LVMAX);
        }

        /// <summary>
        /// 刷新界面
        /// </summary>
        private void RefreshView()
        {
            // Reloads the level and data first, since an upgrade or a skill change may have
            // altered them.
            InitData();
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
                    // 0 lets CalculateCost count up from nothing to the most levels cash allows.
                    mUpgradeLevelNum = 0;
                    break;
            }
            // Order matters: InitViewValue and the button state need the new cost and step, and
            // the progress bars need the boost levels CalculateNextBoost sets.
            CalculateCost();
            InitViewValue();
            InitUpgradeButtonStatus();
            CalculateNextBoost();
            RefreshSuperCashProgressView();
            ProcessTextColor();
        }

        /// <summary>
        /// 初始化升级按钮方法
        /// </summary>
        private void InitUpgradeButtonEvent()
        {
            var upgradeListener = m_BtnUpgrade.gameObject.AddComponent<EventTriggerListener>();
            // Pressing starts the hold loop, which waits 0.2 s before its first automatic upgrade.
            upgradeListener.onDown += (GameObject gameObject) =>
            {
                HQSound.PlaySound("IdleXButtonSound", false, 1f);
                StartCoroutine(DoAutoUpgrade());
            };
            upgradeListener.onUp += (GameObject gameObject) =>
            {
                // On release, upgrades once more if IsLongClick is still set and the button is
                // still interactable.
                if (m_BtnUpgrade.gameObject.GetComponent<EventTriggerListener>().IsLongClick && m_BtnUpgrade.interactable)
                {
                    DoUpgrade();
                }
            };
        }

        /// <summary>
        /// 执行升级部分
        /// </summary>
        private void DoUpgrade()
        {
            Singleton<EventLogger>.Instance.LogEvent("dialog_upgrade_market", "action", "upgrade", null);
            // Logs and tracks the target level, current level plus the step.
            Singleton<EventLogger>.Instance.LogEvent("dialog_upgrade_market", "level", "" + (mCurrentCustomerLevel + mUpgradeLevelNum), null);
            Singleton<IdleXXiBehaviorTrackHelper>.Instance.TrackUpgrade("sales", mCurrentCustomerLevel + mUpgradeLevelNum);
            // Must run before CustomerUpgrade: it reads the pre-upgrade level and the boost level
            // found by the last refresh.
            AddSuperCash();
            Singleton<IdleXUserDataController>.Instance.CustomerUpgrade(mUpgradeLevelNum);
            // Passes the cost priced by the last refresh with the flag false; nothing is re-priced
            // here.
            Singleton<IdleXUserDataController>.Instance.ChangeCash(false, mRealCost);
            // Refreshes so the next press or hold iteration uses the new level and price.
            RefreshView();
        }

        /// <summary>
        /// 长按状态下的自动升级
        /// </summary>
        /// <returns></returns>
        private IEnumerator DoAutoUpgrade()
        {
            // Each automatic upgrade shortens the wait by 0.05 s (0.2, 0.15, 0.1, 0.05) until it
            // is about zero, after which upgrades run about once per frame.
            float autoUpgradeTime = 0.2f;
            yield return new WaitForSeconds(autoUpgradeTime);
            // Stops when IsLongClick clears or the refresh disables the button, for example when
            // cash no longer covers mRealCost.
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
        /// 刷新升级按钮状态
        /// </summary>
        private void InitUpgradeButtonStatus()
        {
            // Enabled only when a level remains (cost above 0) and current cash covers the whole
            // cost.
            if (mRealCost > 0 && Singleton<IdleXUserDataController>.Instance.GetUserCommonData().GetCurrentCash() >= mRealCost)
            {
                m_BtnUpgrade.interactable = true;
            }
            else
            {
                m_BtnUpgrade.interactable = false;
            }
        }
        /// <summary>
        /// 现金量增加或者减少
        /// </summary>
        private void OnCashChanged()
        {
            // The max count depends on current cash, so it is rebuilt from zero with its boost
            // preview. Fixed steps keep their cost and only need the button and texts refreshed.
            if (mIdleXUpgradeLevelType == IdleXUpgradeLevelType.LVMAX)
            {
                mUpgradeLevelNum = 0;
                CalculateCost();
                CalculateNextBoost();
                RefreshSuperCashProgressView();
            }
            // Button state and texts are refreshed in every mode, after any re-pricing, so they
            // read the new cost.
            InitUpgradeButtonStatus();
            InitViewValue();
        }
        /// <summary>
        /// 初始化数据
        /// </summary>
        private void InitData()
        {
            mCurrentCustomerLevel = Singleton<IdleXUserDataController>.Instance.GetUserData().CustomerDataModel.CustomerData.CustomerLevel;
            mCurrentIXCustomerData = Singleton<IdleXUserDataController>.Instance.GetUserData().CustomerDataModel.CustomerData;
        }

        /// <summary>
        /// 初始化界面数据
        /// </summary>
        private void InitViewValue()
        {
            m_TxtTitle.text = "MARKET LEVEL " + mCurrentCustomerLevel;
            m_TxtLevelUpNum.text = "Level up x" + mUpgradeLevelNum;
            m_TxtTotalCurrent.text = NumberUnit.MinifyFormat(mCurrentIXCustomerData.GetTotalCustom(mManagerData)) + "/s";
            m_TxtCustomersCurrent.text = mCurrentIXCustomerData.CustomersNum.ToString();
            m_TxtLoadPerCustomerCurrent.text = NumberUnit.MinifyFormat(mCurrentIXCustomerData.GetBuyPerCustomer(mManagerData));
            m_TxtLoadingSpeedCurrent.text = NumberUnit.MinifyFormat(mCurrentIXCustomerData.GetShoppingSpeed(mManagerData)) + "/s";
            m_TxtWalkingSpeedCurrent.text = mCurrentIXCustomerData.GetCustomerWalkingSpeedRate(mManagerData) + "";
            // A zero cost means the top of the table: the gain texts are hidden, the cost text
            // reads Max and moves to x 0, and its first child is hidden.
            if (mRealCost == 0)
            {
                m_TxtTotalAdd.gameObject.SetActive(false);
                m_TxtCustomersAdd.gameObject.SetActive(false);
                m_TxtLoadPerCustomerAdd.gameObject.SetActive(false);
                m_TxtLoadingSpeedAdd.gameObject.SetActive(false);
                m_TxtWalkingSpeedAdd.gameObject.SetActive(false);
                m_TxtCost.text = "Max";
                m_TxtCost.transform.localPosition = new Vector2(0, m_TxtCost.transform.localPosition.y);
                m_TxtCost.transform.GetChild(0).gameObject.SetActive(false);
            }
            else
            {
                m_TxtCost.text = NumberUnit.MinifyFormat(mRealCost);
                // The index is the level minus one, so level 5 with a 10-level step reads the
                // entry for level 15; CalculateCost keeps current level plus step within the
                // table.
                mNextIXCustomerData = MonoSingleton<IdleXGameDataController>.Instance.GetGameData().CustomerDataList[mCurrentCustomerLevel - 1 + mUpgradeLevelNum];
                // Each gain is the target level's stat minus the current stat, both with the
                // manager's effect applied.
                m_TxtTotalAdd.text = "+" + NumberUnit.MinifyFormat(mNextIXCustomerData.GetTotalCustom(mManagerData) - mCurrentIXCustomerData.GetTotalCustom(mManagerData));
                m_TxtCustomersAdd.text = "+" + (mNextIXCustomerData.CustomersNum - mCurrentIXCustomerData.CustomersNum);
                m_TxtLoadPerCustomerAdd.text = "+" + NumberUnit.MinifyFormat(mNextIXCustomerData.GetBuyPerCustomer(mManagerData) - mCurrentIXCustomerData.GetBuyPerCustomer(mManagerData));
                m_TxtLoadingSpeedAdd.text = "+" + NumberUnit.MinifyFormat(mNextIXCustomerData.GetShoppingSpeed(mManagerData) - mCurrentIXCustomerData.GetShoppingSpeed(mManagerData));
                m_TxtWalkingSpeedAdd.text = "+" + (mNextIXCustomerData.GetCustomerWalkingSpeedRate(mManagerData) - mCurrentIXCustomerData.GetCustomerWalkingSpeedRate(mManagerData));
            }
        }

        /// <summary>
        /// 计算升级花销
        /// </summary>
        private void CalculateCost()
        {
            // Only the sum is reset; callers set mUpgradeLevelNum first, 0 for LVMAX and the step
            // size otherwise.
            mRealCost = 0;
            if (mIdleXUpgradeLevelType == IdleXUpgradeLevelType.LVMAX)
            {
                // Adds one level at a time while one remains and stops after the first level the
                // running total can't pay for: with 80 cash and next levels costing 30, 40 and 50,
                // totals 30 and 70 pass and 120 breaks with three counted.
                while (mCurrentCustomerLevel + mUpgradeLevelNum < MonoSingleton<IdleXGameDataController>.Instance.GetGameData().CustomerDataList.Count)
                {
                    mUpgradeLevelNum++;
                    mRealCost += Cost(mCurrentCustomerLevel + mUpgradeLevelNum);
                    if (Singleton<IdleXUserDataController>.Instance.GetUserCommonData().GetCurrentCash() < mRealCost)
                    {
                        break;
                    }
                }
                // Removes the unaffordable level the loop stopped on, so the example ends at 2
                // levels costing 70. With only one level it is kept, so the price of the next
                // level still shows and the cash check in InitUpgradeButtonStatus disables the
                // button. Nothing is removed when cash covers the sum.
                if (mUpgradeLevelNum > 1 && Singleton<IdleXUserDataController>.Instance.GetUserCommonData().GetCurrentCash() < mRealCost)
                {
                    mRealCost -= Cost(mCurrentCustomerLevel + mUpgradeLevelNum);
                    mUpgradeLevelNum--;
                }
            }
            else
            {
                // Fixed steps are cut at the table's last level but not by cash, which is left to
                // InitUpgradeButtonStatus: with 100 levels, level 95 and LV10, levels 96 to 100
                // are priced and the break at i = 5 leaves a step of 5.
                int realLevel = 0;
                for (int i = 0; i < mUpgradeLevelNum; i++)
                {
                    if (mCurrentCustomerLevel + i == MonoSingleton<IdleXGameDataController>.Instance.GetGameData().CustomerDataList.Count)
                    {
                        break;
                    }
                    realLevel++;
                    mRealCost += Cost(mCurrentCustomerLevel + realLevel);
                }
                mUpgradeLevelNum = realLevel;
            }
        }

        /// <summary>
        /// 计算升级花销
        /// </summary>
        /// <param name="level"></param>
        /// <returns></returns>
        private double Cost(int level)
        {
            // Reads the entry for the level being reached (index level - 1), with the manager's
            // effect, times the difficulty factor.
            return MonoSingleton<IdleXGameDataController>.Instance.GetGameData().CustomerDataList[level - 1].GetUpgradeCost(mManagerData) * IdleXGameDataCalculater.GetDifficulty();
        }

        /// <summary>
        /// 计算下一次超级电交会的等级
        /// </summary>
        private void CalculateNextBoost()
        {
            // At the top level the super cash text and its parent are hidden, and both boost
            // levels equal the current one, which fills the progress bars.
            if (mCurrentCustomerLevel == MonoSingleton<IdleXGameDataController>.Instance.GetGameData().CustomerDataList.Count)
            {
                m_TxtSuperCash.gameObject.SetActive(false);
                m_TxtSuperCash.transform.parent.gameObject.SetActive(false);
                m_TxtNextBoostLevel.text = "Max level reached.";
                mLastBoostLevel = mNextBoostLevel = mCurrentCustomerLevel;
            }
            else
            {
                // Searches back from the current level's own entry, so a current boost level
                // counts as last; index 0 is never checked, and if none is found mLastBoostLevel
                // keeps its previous value, 0 on first use.
                for (int i = mCurrentCustomerLevel - 1; i > 0; i--)
                {
                    if (MonoSingleton<IdleXGameDataController>.Instance.GetGameData().CustomerDataList[i].BoostCash)
                    {
                        mLastBoostLevel = i + 1;
                        break;
                    }
                }
                // Searches forward from the entry after mLastBoostLevel: with boosts at levels 10
                // and 25 and current level 12, last is 10 and next is 25.
                for (int i = mLastBoostLevel; i < MonoSingleton<IdleXGameDataController>.Instance.GetGameData().CustomerDataList.Count; i++)
                {
                    if (MonoSingleton<IdleXGameDataController>.Instance.GetGameData().CustomerDataList[i].BoostCash)
                    {
                        mNextBoostLevel = i + 1;
                        break;
                    }
                }
                m_TxtNextBoostLevel.text = "Next boost at level " + mNextBoostLevel + ".";

                // Reward per boost level: 5 once the current base's PrestigeLevel is above 0, else
                // 15.
                int superCashForPerLevel = Singleton<IdleXUserDataController>.Instance.GetUserCommonData().BaseDataList[Singleton<IdleXUserDataController>.Instance.GetUserCommonData().CurrentIndex].PrestigeLevel > 0 ? 5 : 15;
                // The preview starts with one reward for the next boost level and adds one for
                // each further boost level up to the target: with 15 per boost, level 12, a
                // 20-level step and boosts at 25 and 30, levels 26 to 32 add the level 30 boost,
                // so it shows +30.
                int superCash = superCashForPerLevel;
                if (mNextBoostLevel < mCurrentCustomerLevel + mUpgradeLevelNum)
                {
                    for (int i = mNextBoostLevel; i < mCurrentCustomerLevel + mUpgradeLevelNum; i++)
                    {
                        if (MonoSingleton<IdleXGameDataController>.Instance.GetGameData().CustomerDataList[i].BoostCash)
                        {
                            superCash += superCashForPerLevel;
                        }
                    }
                }
                m_TxtSuperCash.text = "+" + superCash;
            }
        }

        /// <summary>
        /// Grants super cash only when the target level reaches the next boost level, counting
        /// boost levels from mNextBoostLevel through the target: with boosts at 25 and 30, level 12
        /// and a 20-level step, levels 25 to 32 give 30, matching the preview.
        /// </summary>
        private void AddSuperCash()
        {
            int superCashForPerLevel = Singleton<IdleXUserDataController>.Instance.GetUserCommonData().BaseDataList[Singleton<IdleXUserDataController>.Instance.GetUserCommonData().CurrentIndex].PrestigeLevel > 0 ? 5 : 15;
            int superCash = 0;
            if (mNextBoostLevel <= mCurrentCustomerLevel + mUpgradeLevelNum)
            {
                for (int i = mNextBoostLevel - 1; i < mCurrentCustomerLevel + mUpgradeLevelNum; i++)
                {
                    if (MonoSingleton<IdleXGameDataController>.Instance.GetGameData().CustomerDataList[i].BoostCash)
                    {
                        superCash += superCashForPerLevel;
                    }
                }
                Singleton<IdleXUserDataController>.Instance.ChangeSuperCash(true, superCash);
                // After the grant, plays an animation from the super cash text to the main view's
                // super cash display.
                var parent = IdleXWindowManager.GetView("MainView/IdleXMainView").transform;
                CashExplosionAnimController.ExplosionSuperCash(parent.GetComponentInChildren<IdleXMainSuperCashView>().transform, m_TxtSuperCash.transform.position);
            }
        }

        /// <summary>
        /// Fills two bars between the last and next boost levels, one for the current level and one
        /// for the level after the pending step: with last 10, next 25, level 12 and a 5-level step
        /// they are 2/15 ≈ 0.13 and 7/15 ≈ 0.47, and a 20-level step gives 22/15, capped at 1.
        /// </summary>
        private void RefreshSuperCashProgressView()
        {
            float currentFillAmount = 0;
            float willFillAmount = 0;
            if (mLastBoostLevel == mNextBoostLevel)
            {
                currentFillAmount = 1;
                willFillAmount = 1;
            }
            else
            {
                currentFillAmount = (float)(mCurrentCustomerLevel - mLastBoostLevel) / (float)(mNextBoostLevel - mLastBoostLevel);
                willFillAmount = (float)(mCurrentCustomerLevel - mLastBoostLevel + mUpgradeLevelNum) / (float)(mNextBoostLevel - mLastBoostLevel);
                // A current fraction of exactly 1 is shown as an empty bar.
                currentFillAmount = currentFillAmount == 1 ? 0 : currentFillAmount;
                willFillAmount = willFillAmount > 1 ? 1 : willFillAmount;
            }
            m_ImgCurrentLevelProgress.fillAmount = currentFillAmount;
            m_ImgWillUpgradeProgress.fillAmount = willFillAmount;
        }
    }
}
