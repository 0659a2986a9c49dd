/*
 * Drives the customer upgrade button: it shows the customer level as "Lv." plus the number,
 * refreshes it on each customer upgrade, and opens the customer upgrade popup on click. It also
 * tells the base class how many levels current cash buys in a row, which picks the arrow hint.
 */
using TMPro;
using IdleXGameData;
using IdleXModel;

namespace IdleXView
{
    public class CustomerUpgradeButton : IdleXUpgradeButton
    {
        void Awake()
        {
            // Set in Awake so the base Start sees the Customer type and gates the button behind
            // the worker guide.
            mManagerType = ManagerType.Customer;
        }

        protected override void Init()
        {
            InitLevelText();
            AddUpdateClickListener();

            IdleXUserDataController.Instance.OnCustomerUpgrade += OnCustomerUpgrade;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy(); 
            IdleXUserDataController.Instance.OnCustomerUpgrade -= OnCustomerUpgrade;
        }

        private void OnCustomerUpgrade()
        {
            InitLevelText();
        }

        void InitLevelText()
        {
            mCurrentLevel = IdleXUserDataController.Instance.GetUserData().CustomerDataModel.CustomerData.CustomerLevel;
            m_TxtUpgrade.text = "Lv." + mCurrentLevel;
        }

        void AddUpdateClickListener()
        {
            m_BtnUpgrade.onClick.AddListener(() =>
            {
                HQSound.PlaySound("IdleXButtonSound");
                EventLogger.Instance.LogEvent("main_scene", "click", "upgrade_S");

                IdleXWindowManager.ShowGamePopupView("UpgradeView/IdleXCustomerUpgradeView");
            });
        }
        /// <summary>
        /// 可以升级的等级数量
        /// </summary>
        /// <returns></returns>
        protected override int GetCanUpradeLevels()
        {
            // Adds each next level's cost until the total passes cash, the data list ends or more
            // than 50 levels are counted, then drops the last level if it is unaffordable or over
            // 50. Example: level 3, cash 250, costs 100 and 200: totals 100 then 300, the loop
            // stops, and 300 exceeds cash, so count falls to 1.
            int count = 0;
            double cost = 0;
            do
            {
                if (count > 50 || mCurrentLevel + count == IdleXGameDataController.Instance.GetGameData().CustomerDataList.Count)
                {
                    break;
                }
                count = count + 1;
                cost += Cost(mCurrentLevel + count);
            } while (IdleXUserDataController.Instance.GetUserCommonData().GetCurrentCash() >= cost);
            //如果cost大于，取消最后升级
            if (count >= 1 && (count > 50 || IdleXUserDataController.Instance.GetUserCommonData().GetCurrentCash() < cost))
            {
                cost -= Cost(mCurrentLevel + count);
                count -= 1;
            }
            return count;
        }
        private double Cost(int level)
        {
            // Level N uses row N-1 of the customer data, priced with the assigned manager and
            // scaled by difficulty.
            return IdleXGameDataController.Instance.GetGameData().CustomerDataList[level - 1].GetUpgradeCost(IdleXUserDataController.Instance.GetUserData().ManagerDataModel.AssignCustomerManagerData) * IdleXGameDataCalculater.GetDifficulty();
        }

    }
}
