/*
 * Elevator upgrade button: it shows the elevator level as "Lv.N", refreshes that on the
 * elevator-upgrade event, and opens the elevator upgrade popup on tap. GetCanUpradeLevels counts
 * how many consecutive levels the current cash can pay for. It uses per-level costs from the game
 * data table, scaled by difficulty.
 */
using IdleXModel;
using IdleXGameData;
using UnityEngine;
using TMPro;

namespace IdleXView
{
    public class ElevatorUpgradeButton : IdleXUpgradeButton
    {
        void Awake()
        {
            mManagerType = ManagerType.Elevator;
        }

        protected override void Init()
        {
            this.InitLevelText();
            this.AddUpdateClickListener();

            Singleton<IdleXUserDataController>.Instance.OnElevatorUpgrade += this.OnElevatorUpgrade;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            Singleton<IdleXUserDataController>.Instance.OnElevatorUpgrade -= this.OnElevatorUpgrade;
        }

        private void OnElevatorUpgrade()
        {
            this.InitLevelText();
        }

        private void InitLevelText()
        {
            // mCurrentLevel is cached here and read by GetCanUpradeLevels, so counts start from
            // the level last shown.
            mCurrentLevel = Singleton<IdleXUserDataController>.Instance.GetUserData().ElevatorDataModel.ElevatorData.ElevatorLevel;
            m_TxtUpgrade.text = "Lv." + mCurrentLevel;
        }

        private void AddUpdateClickListener()
        {
            m_BtnUpgrade.onClick.AddListener(() =>
            {
                HQSound.PlaySound("IdleXButtonSound");
                Singleton<EventLogger>.Instance.LogEvent("main_scene", "click", "upgrade_E");
                IdleXWindowManager.ShowGamePopupView("UpgradeView/IdleXElevatorUpgradeView", true);
            });
        }

        /// <summary>
        /// Costs are summed level by level until they exceed cash. Example: level 5, table of 8,
        /// cash 100, costs 30, 40, 50 for levels 6 to 8. Running sums are 30, 70 and then 120,
        /// which exits the loop; 50 is taken back and 2 is returned. With no cash the result is 0.
        /// </summary>
        protected override int GetCanUpradeLevels()
        {
            int canUpgradeLevels = 0;
            double cost = 0;
            do
            {
                // At the top level (level equals table size) this breaks before any step, cost
                // stays 0 and 0 is returned.
                if ((canUpgradeLevels > 50) || (mCurrentLevel + canUpgradeLevels == MonoSingleton <IdleXGameDataController>.Instance.GetGameData().ElevatorDataList.Count))
                {
                    break;
                }

                canUpgradeLevels++;
                cost += Cost(mCurrentLevel + canUpgradeLevels);
            } while (Singleton<IdleXUserDataController>.Instance.GetUserCommonData().GetCurrentCash() >= cost);
            // The loop adds one level past what cash covers, or a 51st, so it is taken back here.
            // When cash covers the levels up to the table end, the last level is kept.
            if ((canUpgradeLevels >= 1) && (canUpgradeLevels > 50 || Singleton<IdleXUserDataController>.Instance.GetUserCommonData().GetCurrentCash() < cost))
            {
                cost -= Cost(mCurrentLevel + canUpgradeLevels);
                canUpgradeLevels--;
            }

            return canUpgradeLevels;
        }

        /// <summary>
        /// level is one-based, so level L reads table entry L-1. The cost depends on the assigned
        /// elevator manager, which may be null, and is multiplied by the global difficulty.
        /// </summary>
        double Cost(int level)
        {
            return MonoSingleton<IdleXGameDataController>.Instance.GetGameData().
                ElevatorDataList[level - 1].GetUpgradeCost(Singleton<IdleXUserDataController>.Instance.GetUserData().ManagerDataModel.AssignElevatorManagerData)
                * IdleXGameDataCalculater.GetDifficulty();
        }
    }
}
