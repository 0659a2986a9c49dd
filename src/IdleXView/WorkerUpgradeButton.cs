using IdleXGameData;
using IdleXModel;

namespace IdleXView
{
    public class WorkerUpgradeButton : IdleXUpgradeButton
    {
        public int CurrentLayer = 1;

        /// <summary>
        /// Set in Awake, which runs before Start on this object. Not gated by the guide: floor 1
        /// reaches Lv10 through this button.
        /// </summary>
        private void Awake()
        {
            mManagerType = IdleXModel.ManagerType.None;
        }

        protected override void Init()
        {
            InitLevelText();
            AddUpdateClickListener();
            Singleton<IdleXUserDataController>.Instance.OnWorkerUpgrade += OnWorkerUpgrade;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            Singleton<IdleXUserDataController>.Instance.OnWorkerUpgrade -= OnWorkerUpgrade;
        }

        private void OnWorkerUpgrade(int layer, int lastLv, int curLv)
        {
            if (layer == CurrentLayer)
            {
                InitLevelText();
                RefreshUpgradeImg();
            }
        }

        private void InitLevelText()
        {
            mCurrentLevel = Singleton<IdleXUserDataController>.Instance.GetUserData().WorkerDataModle.WorkerDataList[CurrentLayer - 1].WorkerLevel;
            m_TxtUpgrade.text = "Lv." + mCurrentLevel;
        }

        private void AddUpdateClickListener()
        {
            m_BtnUpgrade.onClick.AddListener(() =>
            {
                HQSound.PlaySound("IdleXButtonSound");
                Singleton<EventLogger>.Instance.LogEvent("main_scene", "click", "upgrade_B", null);
                // The upgrade popup reads the floor from user data, so it is stored before the
                // popup opens.
                Singleton<IdleXUserDataController>.Instance.GetUserData().UpgradingLayer = CurrentLayer;

                IdleXWindowManager.ShowGamePopupView("UpgradeView/IdleXWorkerUpgradeView");
            });
        }

        /// <summary>
        /// Counts how many consecutive levels current cash covers, capped by the level table's end
        /// and by the 50-level check.
        /// </summary>
        protected override int GetCanUpradeLevels()
        {
            int levels = 0;
            double cost = 0;

            do
            {
                // Levels are added while the running total stays affordable. The check runs before
                // each increment, so at most 51 are counted.
                if (levels > 50 || mCurrentLevel + levels == MonoSingleton<IdleXGameDataController>.Instance.GetGameData().WorkerDataList[CurrentLayer - 1].Count)
                {
                    break;
                }
                levels++;
                cost += Cost(CurrentLayer, mCurrentLevel + levels);
            }
            while (Singleton<IdleXUserDataController>.Instance.GetUserCommonData().GetCurrentCash() >= cost);
            // The loop ends one level past what cash covers, so that level's cost is removed. With
            // cash 100 and costs 40, 50, 30, the total reaches 120 and 2 is returned. A 51st level
            // is removed too; nothing is removed when cash covers the levels up to the table end.
            if (levels >= 1 && (levels > 50 || Singleton<IdleXUserDataController>.Instance.GetUserCommonData().GetCurrentCash() < cost))
            {
                cost -= Cost(CurrentLayer, mCurrentLevel + levels);
                levels--;
            }

            return levels;
        }

        private double Cost(int layer, int level)
        {
            // Levels are 1-based in the table. The cost depends on the floor's assigned manager
            // and is scaled by floor and level difficulty.
            return MonoSingleton<IdleXGameDataController>.Instance.GetGameData().WorkerDataList[layer - 1][level - 1].GetUpgradeCost(Singleton<IdleXUserDataController>.Instance.GetUserData().ManagerDataModel.AssignWorkerManagerDataList[layer - 1])
                * IdleXGameDataCalculater.GetScaledDifficulty(layer, level);
        }
    }
}
