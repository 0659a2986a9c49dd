/*
 * Shows and performs level upgrades for one worker layer, the layer being read from the user
 * data's UpgradingLayer when the view wakes. Each refresh reloads the current level and turns the
 * selected step mode (1, 10, 50 or max) into a level count. It then computes, in order, the total
 * cost, the stat deltas, the upgrade button state, the next boost level with its super cash
 * preview, and the progress bars; each step reads fields the one before it set. Pressing the
 * upgrade button grants super cash for crossed boost levels, applies the upgrade, deducts the cost
 * and refreshes, and holding it repeats upgrades at a quickening pace. Cash and manager skill
 * events trigger partial or full refreshes, and OnDestroy removes both handlers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using GameUtil;
using IdleXGameData;
using IdleXModel;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace IdleXView
{
    public class IdleXWorkerUpgradeView : MonoBehaviour
    {
        [SerializeField] private TextMeshProUGUI m_TxtTotalCurrent;

        [SerializeField] private TextMeshProUGUI m_TxtTotalAdd;

        [SerializeField] private TextMeshProUGUI m_TxtWorkerCurrent;

        [SerializeField] private TextMeshProUGUI m_TxtWorkerAdd;

        [SerializeField] private TextMeshProUGUI m_TxtWalkingSpeedCurrent;

        [SerializeField] private TextMeshProUGUI m_TxtWalkingSpeedAdd;

        [SerializeField] private TextMeshProUGUI m_TxtMiningSpeedCurrent;

        [SerializeField] private TextMeshProUGUI m_TxtMiningSpeedAdd;

        [SerializeField] private TextMeshProUGUI m_TxtWorkerCapacityCurrent;

        [SerializeField] private TextMeshProUGUI m_TxtWorkerCapacityAdd;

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
        
        [SerializeField] private Transform m_TransAvatorContent;

        /// <summary>
        /// One-based layer number; every table lookup uses mCurrentWorkerLayer - 1.
        /// </summary>
        private int mCurrentWorkerLayer = 1;

        private int mCurrentWorkerLevel = 1;

        /// <summary>
        /// Levels the next purchase buys. It is set from the step mode and then capped by
        /// CalculateCost; 0 means nothing is left to buy, as at the table's last level.
        /// </summary>
        private int mUpgradeLevelNum = 1;

        private IdleXWorkerData mCurrentIXWorkerData;

        private IdleXWorkerData mNextIXWorkerData;

        /// <summary>
        /// Static, so the chosen step mode is shared by every instance and survives closing the
        /// view; InitUpgradeButton restores it when the view starts.
        /// </summary>
        private static IdleXUpgradeLevelType mIdleXUpgradeLevelType = IdleXUpgradeLevelType.LV1;

        /// <summary>
        /// One-based levels of the latest boost at or below the current level and of the first
        /// boost after it, both set by CalculateNextBoost.
        /// </summary>
        private int mLastBoostLevel = 0;

        private int mNextBoostLevel = 0;

        /// <summary>
        /// Total cost of the mUpgradeLevelNum upgrades; 0 marks the max state in InitViewValue and
        /// keeps the button disabled.
        /// </summary>
        private double mRealCost = 0;

        /// <summary>
        /// Manager assigned to this layer; may be null, and is passed to the stat and cost getters
        /// so its skill effects show in the numbers.
        /// </summary>
        private IdleXManagerData mManagerData = null;

        private GameObject m_ObjWorkerAvator;

        void Awake()
        {
            Singleton<EventLogger>.Instance.LogEvent("dialog_upgrade_business", "action", "show");
            mCurrentWorkerLayer = Singleton<IdleXUserDataController>.Instance.GetUserData().UpgradingLayer;
            Singleton<IdleXUserDataController>.Instance.OnCashChanged += OnCashChanged;
            mManagerData = Singleton<IdleXUserDataController>.Instance.GetUserData().ManagerDataModel
                .AssignWorkerManagerDataList[mCurrentWorkerLayer - 1];
            // The skill handler is attached only when the skill is already on; OnDestroy removes
            // it whenever the manager exists, which does nothing for a handler never attached.
            if (mManagerData != null && mManagerData.isSkillOn)
            {
                mManagerData.OnSkillEffectChange += OnSkillEffectChange;
            }

            // The first full refresh waits for Start, where InitUpgradeButton applies the
            // remembered step mode.
            InitUpgradeButtonEvent();
            this.InitData();
            InitWorkerAvator();
        }

        void OnDestroy()
        {
            Singleton<IdleXUserDataController>.Instance.OnCashChanged -= OnCashChanged;
            if (mManagerData != null)
            {
                mManagerData.OnSkillEffectChange -= OnSkillEffectChange;
            }
        }

        void Start()
        {
            m_BtnBack.onClick.AddListener(() =>
            {
                HQSound.PlaySound("IdleXButtonSound");
                IdleXWindowManager.CloseView("UpgradeView/IdleXWorkerUpgradeView");
            });
            this.InitUpgradeButton();
        }

        void InitWorkerAvator()
        {
            if (m_ObjWorkerAvator)
            {
                Destroy(m_ObjWorkerAvator);
            }
            
            // Cycles through six avatar prefabs by layer: layers 1 and 7 use WorkerAvator0, layer
            // 6 uses WorkerAvator5.
            m_ObjWorkerAvator = Instantiate(AssetUtils.GetPrefabView($"UpgradeView/WorkerAvator{((mCurrentWorkerLayer - 1) % 6)}"), this.m_TransAvatorContent);
        }

        void ProcessTextColor()
        {
            // Only effect id 10 recolors the cost; other active effects leave the current color as
            // it is, and an inactive or missing skill resets it to white.
            if (mManagerData != null && mManagerData.isSkillOn)
            {
                switch (mManagerData.SkillEffectId)
                {
                    case 10:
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

        void InitUpgradeButton()
        {
            // Both pressing a step button and the pointer entering it select that button's mode.
            EventTriggerListener upLVOneListener = m_BtnUp1.gameObject.AddComponent<EventTriggerListener>();
            upLVOneListener.onDown = (go) => { ChangeUpgradeTypeButton(IdleXUpgradeLevelType.LV1); };
            upLVOneListener.onEnter = (go) => { ChangeUpgradeTypeButton(IdleXUpgradeLevelType.LV1); };
            EventTriggerListener upLVTenListener = m_BtnUp10.gameObject.AddComponent<EventTriggerListener>();
            upLVTenListener.onDown = (go) => { ChangeUpgradeTypeButton(IdleXUpgradeLevelType.LV10); };
            upLVTenListener.onEnter = (go) => { ChangeUpgradeTypeButton(IdleXUpgradeLevelType.LV10); };
            EventTriggerListener upLVFiftyListener = m_BtnUp50.gameObject.AddComponent<EventTriggerListener>();
            upLVFiftyListener.onDown = (go) => { ChangeUpgradeTypeButton(IdleXUpgradeLevelType.LV50); };
            upLVFiftyListener.onEnter = (go) => { ChangeUpgradeTypeButton(IdleXUpgradeLevelType.LV50); };
            EventTriggerListener upLVMaxListener = m_BtnUpMax.gameObject.AddComponent<EventTriggerListener>();
            upLVMaxListener.onDown = (go) => { ChangeUpgradeTypeButton(IdleXUpgradeLevelType.LVMAX); };
            upLVMaxListener.onEnter = (go) => { ChangeUpgradeTypeButton(IdleXUpgradeLevelType.LVMAX); };
            this.ChangeUpgradeTypeButton(mIdleXUpgradeLevelType);
        }

        void ChangeUpgradeTypeButton(IdleXUpgradeLevelType type)
        {
            mIdleXUpgradeLevelType = type;
            this.RefreshView();
            // The first child of each step button marks the selection; only the one matching the
            // mode is active.
            m_BtnUp1.transform.GetChild(0).gameObject.SetActive(mIdleXUpgradeLevelType == IdleXUpgradeLevelType.LV1);
            m_BtnUp10.transform.GetChild(0).gameObject.SetActive(mIdleXUpgradeLevelType == IdleXUpgradeLevelType.LV10);
            m_BtnUp50.transform.GetChild(0).gameObject.SetActive(mIdleXUpgradeLevelType == IdleXUpgradeLevelType.LV50);
            m_BtnUpMax.transform.GetChild(0).gameObject
                .SetActive(mIdleXUpgradeLevelType == IdleXUpgradeLevelType.LVMAX);
        }

        void RefreshView()
        {
            // Reloads the level first, since a finished upgrade changes it.
            this.InitData();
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
                    // LVMAX starts at 0 because CalculateCost counts it upward while cash lasts.
                    mUpgradeLevelNum = 0;
                    break;
            }

            // Order matters: InitViewValue and the button state read mRealCost and the capped
            // count, and the progress bars read the boost levels CalculateNextBoost sets.
            this.CalculateCost();
            this.InitViewValue();
            this.InitUpgradeButtonStatus();
            this.CalculateNextBoost();
            this.RefreshSuperCashProgressView();
            this.ProcessTextColor();
        }

        void InitUpgradeButtonStatus()
        {
            // A zero cost means nothing to buy, so the button stays disabled even with cash on
            // hand.
            bool interactable = mRealCost > 0 &&
                                Singleton<IdleXUserDataController>.Instance.GetUserCommonData().GetCurrentCash() >=
                                mRealCost;
            m_BtnUpgrade.interactable = interactable;
        }

        void InitUpgradeButtonEvent()
        {
            EventTriggerListener upgradeListener = m_BtnUpgrade.gameObject.AddComponent<EventTriggerListener>();
            // Pressing plays the sound and starts the hold loop in DoAutoUpgrade.
            upgradeListener.onDown += delegate(GameObject gameObject)
            {
                HQSound.PlaySound("IdleXButtonSound");
                StartCoroutine(DoAutoUpgrade());
            };
            upgradeListener.onUp += delegate(GameObject gameObject)
            {
                // On release, one more upgrade runs only when the listener reports a long click
                // and the button is still enabled.
                if (m_BtnUpgrade.gameObject
                    .GetComponent<EventTriggerListener>().IsLongClick && m_BtnUpgrade.interactable)
                {
                    DoUpgrade();
                }
            };
        }

        void DoUpgrade()
        {
            // Does not check cash itself; both callers test m_BtnUpgrade.interactable first.
            Singleton<EventLogger>.Instance.LogEvent("dialog_upgrade_business", "action", "upgrade");
            Singleton<EventLogger>.Instance.LogEvent("dialog_upgrade_business", "level",
                mCurrentWorkerLayer + "_" + (mCurrentWorkerLevel + mUpgradeLevelNum));
            Singleton<IdleXXiBehaviorTrackHelper>.Instance.TrackUpgrade("business",  mCurrentWorkerLevel + mUpgradeLevelNum);
            // AddSuperCash must run before WorkerUpgrade: it reads the pre-upgrade level and the
            // mNextBoostLevel from the last refresh to find which boost levels this purchase
            // crosses.
            AddSuperCash();
            Singleton<IdleXUserDataController>.Instance.WorkerUpgrade(mCurrentWorkerLayer, mUpgradeLevelNum);
            // Deducts the cost computed for the current mode; RefreshView then reloads the raised
            // level and prices the next purchase.
            Singleton<IdleXUserDataController>.Instance.ChangeCash(false, mRealCost);
            this.RefreshView();
        }

        IEnumerator DoAutoUpgrade()
        {
            // Waits 0.2 s before the first repeat, then shortens the wait by 0.05 s per upgrade:
            // 0.2, 0.15, 0.1, 0.05, and once it drops below zero each upgrade waits a single
            // frame.
            float autoUpgradeTime = 0.2f;
            yield return new WaitForSeconds(autoUpgradeTime);
            // The loop ends when the hold ends or when the button turns disabled, since each
            // DoUpgrade refresh re-checks affordability.
            while (m_BtnUpgrade.gameObject
                       .GetComponent<EventTriggerListener>().IsLongClick && m_BtnUpgrade.interactable)
            {
                this.DoUpgrade();
                yield return autoUpgradeTime < 0 ? null : new WaitForSeconds(autoUpgradeTime);
                if (autoUpgradeTime > 0)
                {
                    autoUpgradeTime -= 0.05f;
                }
            }
        }

        void OnSkillEffectChange()
        {
            this.RefreshView();
        }

        void OnCashChanged()
        {
            // Only LVMAX depends on cash, so only that mode recomputes its level count, cost and
            // boost preview. The fixed modes keep their cost and only re-check affordability.
            if (mIdleXUpgradeLevelType == IdleXUpgradeLevelType.LVMAX)
            {
                // The reset is needed because the LVMAX loop counts up from the current value;
                // without it the count would grow from the previous result. InitData is not
                // called, so the level stays the one loaded at the last refresh.
                mUpgradeLevelNum = 0;
                this.CalculateCost();
                this.CalculateNextBoost();
                this.RefreshSuperCashProgressView();
            }

            // Runs after the recomputation so affordability is checked against the new cost.
            this.InitUpgradeButtonStatus();
            this.InitViewValue();
        }

        void InitData()
        {
            // The user's list is indexed by layer - 1; its entry holds both the level and the
            // stats shown as current.
            mCurrentWorkerLevel = Singleton<IdleXUserDataController>.Instance.GetUserData().WorkerDataModle
                .WorkerDataList[mCurrentWorkerLayer - 1].WorkerLevel;
            mCurrentIXWorkerData = Singleton<IdleXUserDataController>.Instance.GetUserData().WorkerDataModle
                .WorkerDataList[mCurrentWorkerLayer - 1];
        }

        void InitViewValue()
        {
            m_TxtTitle.text = "BUSINESS " + mCurrentWorkerLayer + " LEVEL " + mCurrentWorkerLevel;
            m_TxtLevelUpNum.text = "Level up x" + mUpgradeLevelNum;
            m_TxtTotalCurrent.text = NumberUnit.MinifyFormat(mCurrentIXWorkerData.GetTotalCreater(mManagerData)) + "/s";
            m_TxtWorkerCurrent.text = mCurrentIXWorkerData.WorkerNum.ToString();
            m_TxtWalkingSpeedCurrent.text = mCurrentIXWorkerData.GetTrackMovementSpeedRate(mManagerData).ToString();
            m_TxtMiningSpeedCurrent.text = NumberUnit.MinifyFormat(mCurrentIXWorkerData.GetCreateSpeed(mManagerData)) + "/s";
            m_TxtWorkerCapacityCurrent.text = NumberUnit.MinifyFormat(mCurrentIXWorkerData.GetItemCapacity());
            // Zero cost is the max state: the delta texts are hidden, the cost reads Max and moves
            // to x = 0, and its first child is hidden.
            if (mRealCost == 0)
            {
                m_TxtTotalAdd.gameObject.SetActive(false);
                m_TxtWorkerAdd.gameObject.SetActive(false);
                m_TxtWalkingSpeedAdd.gameObject.SetActive(false);
                m_TxtMiningSpeedAdd.gameObject.SetActive(false);
                m_TxtWorkerCapacityAdd.gameObject.SetActive(false);
                m_TxtCost.text = "Max";
                m_TxtCost.transform.localPosition = new Vector2(0, m_TxtCost.transform.localPosition.y);
                m_TxtCost.transform.GetChild(0).gameObject.SetActive(false);
            }
            else
            {
                m_TxtCost.text = NumberUnit.MinifyFormat(mRealCost);
                // The layer's table holds level L at index L - 1, so the target entry is at level
                // - 1 + count; level 5 with LV10 reads index 14, the level 15 entry. The cap in
                // CalculateCost keeps this index inside the table.
                mNextIXWorkerData = MonoSingleton<IdleXGameDataController>.Instance.GetGameData().WorkerDataList[
                    mCurrentWorkerLayer - 1][mCurrentWorkerLevel - 1 + mUpgradeLevelNum];
                m_TxtTotalAdd.text = "+" +
                                     NumberUnit.MinifyFormat(mNextIXWorkerData.GetTotalCreater(mManagerData) -
                                                             mCurrentIXWorkerData.GetTotalCreater(mManagerData));
                m_TxtWorkerAdd.text =
                    "+" + (mNextIXWorkerData.WorkerNum - mCurrentIXWorkerData.WorkerNum);
                m_TxtWalkingSpeedAdd.text = "+" + (mNextIXWorkerData.GetTrackMovementSpeedRate(mManagerData) -
                                                  mCurrentIXWorkerData.GetTrackMovementSpeedRate(mManagerData));
                m_TxtMiningSpeedAdd.text = "+" + NumberUnit.MinifyFormat(mNextIXWorkerData.GetCreateSpeed(mManagerData) -
                                                                      mCurrentIXWorkerData.GetCreateSpeed(mManagerData));
                m_TxtWorkerCapacityAdd.text = "+" + NumberUnit.MinifyFormat(
                    mNextIXWorkerData.GetItemCapacity() - mCurrentIXWorkerData.GetItemCapacity());
            }
        }

        void CalculateCost()
        {
            mRealCost = 0;
            if (mIdleXUpgradeLevelType == IdleXUpgradeLevelType.LVMAX)
            {
                // Adds one level at a time until the table's last level or until the total passes
                // the cash. Example: level 5 of 8 with cash for levels 6 and 7 only: counts 1, 2
                // and 3 add the costs of levels 6, 7 and 8, the third overshoots, and the check
                // below removes level 8, leaving 2.
                while (mCurrentWorkerLevel + mUpgradeLevelNum !=
                       MonoSingleton<IdleXGameDataController>.Instance.GetGameData().WorkerDataList[
                           mCurrentWorkerLayer - 1].Count)
                {
                    mUpgradeLevelNum++;
                    // Cost takes the level being reached, so the first step prices level current +
                    // 1.
                    mRealCost += this.Cost(mCurrentWorkerLayer, mCurrentWorkerLevel + mUpgradeLevelNum);
                    if (Singleton<IdleXUserDataController>.Instance.GetUserCommonData().GetCurrentCash() < mRealCost)
                    {
                        break;
                    }
                }

                // Drop the unaffordable last level that broke the loop, also when it is the
                // table's last level. The mUpgradeLevelNum > 1 guard keeps a single unaffordable
                // level in place, so the view still shows its price.
                if (mUpgradeLevelNum > 1 && Singleton<IdleXUserDataController>.Instance.GetUserCommonData().GetCurrentCash() < mRealCost)
                {
                    mRealCost -= this.Cost(mCurrentWorkerLayer, mCurrentWorkerLevel + mUpgradeLevelNum);
                    mUpgradeLevelNum--;
                }
            }
            else
            {
                int addUpgradeLevelNum = 0;
                // Fixed modes buy up to the requested count but stop at the table's last level: at
                // level 45 of 50, LV10 adds levels 46 to 50 and leaves the count at 5. At the last
                // level the loop breaks at once, giving count 0 and cost 0.
                for (int i = 0; i < mUpgradeLevelNum; i++)
                {
                    if (mCurrentWorkerLevel + i ==
                        MonoSingleton<IdleXGameDataController>.Instance.GetGameData().WorkerDataList[
                            mCurrentWorkerLayer - 1].Count)
                    {
                        break;
                    }

                    addUpgradeLevelNum++;
                    mRealCost += this.Cost(mCurrentWorkerLayer, mCurrentWorkerLevel + addUpgradeLevelNum);
                }

                mUpgradeLevelNum = addUpgradeLevelNum;
            }
        }

        double Cost(int layer, int level)
        {
            // Reads the target level's entry at index level - 1, takes its upgrade cost with the
            // manager data applied and multiplies it by the scaled difficulty for that layer and
            // level.
            return MonoSingleton<IdleXGameDataController>.Instance.GetGameData().WorkerDataList[layer - 1][level - 1]
                .GetUpgradeCost(mManagerData) * IdleXGameDataCalculater.GetScaledDifficulty(layer, level);
        }

        void CalculateNextBoost()
        {
            // At the last level the reward text and its parent are hidden and both boost levels
            // equal the current level, which fills both progress bars.
            if (mCurrentWorkerLevel ==
                MonoSingleton<IdleXGameDataController>.Instance.GetGameData().WorkerDataList[mCurrentWorkerLayer - 1]
                    .Count)
            {
                m_TxtSuperCash.gameObject.SetActive(false);
                m_TxtSuperCash.transform.parent.gameObject.SetActive(false);
                m_TxtNextBoostLevel.text = "Max level reached.";
                mLastBoostLevel = mNextBoostLevel = mCurrentWorkerLevel;
            }
            else
            {
                // Searches downward from the current level's entry for a BoostCash flag, so a
                // boost at the current level counts as the last one; index 0 (level 1) is never
                // checked. If none is flagged, mLastBoostLevel keeps its earlier value, 0 on a
                // fresh view.
                for (int i = mCurrentWorkerLevel - 1; i > 0; i--)
                {
                    if (MonoSingleton<IdleXGameDataController>.Instance.GetGameData().WorkerDataList[
                        mCurrentWorkerLayer - 1][i].BoostCash)
                    {
                        mLastBoostLevel = i + 1;
                        break;
                    }
                }

                // Searches upward from the entry after mLastBoostLevel. Example: flags at levels
                // 10 and 25 with current level 12 give last 10 and next 25. If none follows,
                // mNextBoostLevel keeps its earlier value.
                for (int i = mLastBoostLevel; i <
                                              MonoSingleton<IdleXGameDataController>.Instance.GetGameData()
                                                  .WorkerDataList[
                                                      mCurrentWorkerLayer - 1]
                                                  .Count; i++)
                {
                    if (MonoSingleton<IdleXGameDataController>.Instance.GetGameData()
                        .WorkerDataList[mCurrentWorkerLayer - 1][i].BoostCash)
                    {
                        mNextBoostLevel = i + 1;
                        break;
                    }
                }

                m_TxtNextBoostLevel.text = "Next boost at level " + mNextBoostLevel + ".";

                // Super cash per boost level is 1 once the current base's prestige level is above
                // 0, otherwise 2.
                int cashLvPerCount =
                    Singleton<IdleXUserDataController>.Instance.GetUserCommonData()
                        .BaseDataList[Singleton<IdleXUserDataController>.Instance.GetUserCommonData().CurrentIndex]
                        .PrestigeLevel > 0
                        ? 1
                        : 2; //声望之前有高倍叠加
                // The preview starts with one reward for the next boost and adds one for each
                // further flagged level up to the target. Example: level 12 with LV50 (target 62)
                // and flags at 25 and 50: indices 25 to 61 cover levels 26 to 62, level 50 adds
                // one, so two rewards are shown.
                int superCash = cashLvPerCount;
                if (mNextBoostLevel < mCurrentWorkerLevel + mUpgradeLevelNum)
                {
                    for (int i = mNextBoostLevel; i < mCurrentWorkerLevel + mUpgradeLevelNum; i++)
                    {
                        if (MonoSingleton<IdleXGameDataController>.Instance.GetGameData()
                            .WorkerDataList[mCurrentWorkerLayer - 1][i].BoostCash)
                        {
                            superCash += cashLvPerCount;
                        }
                    }
                }

                m_TxtSuperCash.text = "+" + superCash;
            }
        }

        void AddSuperCash()
        {
            int cashLvPerCount =
                Singleton<IdleXUserDataController>.Instance.GetUserCommonData()
                    .BaseDataList[Singleton<IdleXUserDataController>.Instance.GetUserCommonData().CurrentIndex]
                    .PrestigeLevel > 0
                    ? 1
                    : 2;
            // Unlike the preview, the grant starts at 0 and pays only when the target reaches the
            // next boost. It scans indices next - 1 to target - 1, levels next to target
            // inclusive: at level 20 with LV10 and a flagged next boost at 25, one reward is paid.
            int superCash = 0;
            if (mNextBoostLevel <= mCurrentWorkerLevel + mUpgradeLevelNum)
            {
                for (int i = mNextBoostLevel - 1; i < mCurrentWorkerLevel + mUpgradeLevelNum; i++)
                {
                    if (MonoSingleton<IdleXGameDataController>.Instance.GetGameData().WorkerDataList[
                        mCurrentWorkerLayer - 1][i].BoostCash)
                    {
                        superCash += cashLvPerCount;
                    }
                }

                Singleton<IdleXUserDataController>.Instance.ChangeSuperCash(true, superCash);
                // The animation starts at this view's super cash text and targets the super cash
                // view inside the main view.
                Transform parent = IdleXWindowManager.GetView("MainView/IdleXMainView").transform;
                CashExplosionAnimController.ExplosionSuperCash(parent
                                                                   .GetComponentInChildren<IdleXMainSuperCashView>()
                                                                   .transform,
                    this.m_TxtSuperCash.transform.position);
            }
        }

        void RefreshSuperCashProgressView()
        {
            float currentLevelProgress = 0;
            float willUpgradeProgress = 0;
            // Equal boost levels, as set at the last level, fill both bars.
            if (mLastBoostLevel == mNextBoostLevel)
            {
                currentLevelProgress = 1;
                willUpgradeProgress = 1;
            }
            else
            {
                // Fractions of the gap between the two boost levels: last 10, next 25, level 12
                // and LV10 give 2/15 ≈ 0.13 for the current bar and 12/15 = 0.8 for the preview
                // bar.
                currentLevelProgress = (float) (mCurrentWorkerLevel - mLastBoostLevel) /
                                       (float) (mNextBoostLevel - mLastBoostLevel);
                willUpgradeProgress = (float) (mCurrentWorkerLevel - mLastBoostLevel +
                                               mUpgradeLevelNum) / (float) (mNextBoostLevel - mLastBoostLevel);
                // A full current bar is shown empty, and the preview bar is capped at 1 when the
                // purchase passes the next boost.
                currentLevelProgress = currentLevelProgress == 1 ? 0 : currentLevelProgress;
                willUpgradeProgress = willUpgradeProgress > 1f ? 1f : willUpgradeProgress;
            }

            m_ImgCurrentLevelProgress.fillAmount = currentLevelProgress;
            m_ImgWillUpgradeProgress.fillAmount = willUpgradeProgress;
        }
    }
}
