using GameUtil;
using IdleXGameData;
using IdleXModel;
using Xunit;

namespace IdleX.Tests
{
    /// <summary>
    /// The data layer as the launch starts it: IdleXGameDataController.Init on a save folder.
    /// </summary>
    public class DataLayerTests : GameTest
    {
        private static IdleXUserDataController User => IdleXUserDataController.Instance;
        private static IdleXGameDataHelper Tables => IdleXGameDataController.Instance.GetGameData();

        private static void Launch()
        {
            IdleXGameDataController.Instance.Init();
        }

        [Fact]
        public void NewGameStartsOnMarketOneAtLevelOne()
        {
            Launch();

            Assert.Equal(1, User.GetUserCommonData().CurrentIndex);
            Assert.Equal(10, User.GetUserCommonData().GetCurrentCash());
            Assert.Empty(User.GetUserData().WorkerDataModle.WorkerDataList);
            Assert.Equal(1, Tables.WorkerDataList[0][0].WorkerLevel);
            Assert.Equal(1, User.GetUserData().ElevatorDataModel.ElevatorData.ElevatorLevel);
            Assert.Equal(1, User.GetUserData().CustomerDataModel.CustomerData.CustomerLevel);
            Assert.Equal(0, IdleXGameDataCalculater.GetManagerNum(ManagerType.Worker));
            Assert.Equal(0, IdleXGameDataCalculater.GetManagerNum(ManagerType.Elevator));
            Assert.Equal(0, IdleXGameDataCalculater.GetManagerNum(ManagerType.Customer));
            Assert.NotEmpty(Tables.WorkerManManagerList);
            Assert.NotEmpty(Tables.FactorDataList);
        }

        [Fact]
        public void ProgressIsSavedAndReadBack()
        {
            Launch();
            User.ChangeCash(true, 100000);
            User.ElevatorUpgrade(1);
            User.HireManager(ManagerType.Elevator);
            double cash = User.GetUserCommonData().GetCurrentCash();
            User.Save();

            Restart();
            Launch();

            Assert.Equal(cash, User.GetUserCommonData().GetCurrentCash());
            Assert.Equal(2, User.GetUserData().ElevatorDataModel.ElevatorData.ElevatorLevel);
            Assert.Single(User.GetUserData().ManagerDataModel.HiredElevatorManagerData);
        }

        [Fact]
        public void UpgradesMoveToTheTableRowOfTheTargetLevel()
        {
            Launch();

            User.ElevatorUpgrade(10);
            User.CustomerUpgrade(1);

            Assert.Same(Tables.ElevatorDataList[10], User.GetUserData().ElevatorDataModel.ElevatorData);
            Assert.Equal(11, User.GetUserData().ElevatorDataModel.ElevatorData.ElevatorLevel);
            Assert.Equal(2, User.GetUserData().CustomerDataModel.CustomerData.CustomerLevel);
            Assert.Equal(1.0, IdleXGameDataCalculater.GetScaledDifficulty(1, 1));
        }

        [Fact]
        public void HireAssignUnassignAndSellAManager()
        {
            Launch();
            User.ChangeCash(true, 1e9);
            double before = User.GetUserCommonData().GetCurrentCash();
            double firstCost = Tables.ManagerCostDataList[0].ElevatorManagerCost;
            double secondCost = Tables.ManagerCostDataList[1].ElevatorManagerCost;

            User.HireManager(ManagerType.Elevator);
            User.HireManager(ManagerType.Elevator);
            var managers = User.GetUserData().ManagerDataModel;
            Assert.Equal(before - firstCost - secondCost, User.GetUserCommonData().GetCurrentCash());
            Assert.Equal(2, managers.HiredElevatorManagerData.Count);

            IdleXManagerData manager = managers.HiredElevatorManagerData[0];
            User.ChangeElevatorManager(true, manager);
            Assert.Same(manager, managers.AssignElevatorManagerData);
            Assert.Single(managers.HiredElevatorManagerData);

            User.ChangeElevatorManager(false, manager);
            Assert.Null(managers.AssignElevatorManagerData);
            Assert.Equal(2, managers.HiredElevatorManagerData.Count);

            double cash = User.GetUserCommonData().GetCurrentCash();
            double refund = User.DeleteManager(manager);
            Assert.Equal(manager.buyCost / 2, refund);
            Assert.Equal(cash + refund, User.GetUserCommonData().GetCurrentCash());
            Assert.Single(managers.HiredElevatorManagerData);
            Assert.Equal(1, IdleXGameDataCalculater.GetManagerNum(ManagerType.Elevator));
        }

        [Fact]
        public void PrestigeResetsTheMarketAndRaisesItsFactorUntilTheLastLevel()
        {
            Launch();
            IdleXFactorData next = IdleXGameDataController.Instance.GetIdleXFactorData(1, 1);
            User.ChangeCash(true, next.UnlockCost);
            User.ElevatorUpgrade(5);
            int superCash = User.GetUserCommonData().SuperCash;

            Assert.True(User.CanPrestige());
            User.DoPrestige();

            Assert.Equal(1, User.GetUserCommonData().GetCurrentBaseData().PrestigeLevel);
            Assert.Equal(next.Factor, User.GetUserCommonData().GetCurrentBaseData().Factor);
            Assert.Equal(next.Factor, User.GetFactor());
            Assert.Equal(superCash + next.SuperCashReward, User.GetUserCommonData().SuperCash);
            Assert.Equal(1, User.GetUserData().ElevatorDataModel.ElevatorData.ElevatorLevel);

            int last = 0;
            foreach (IdleXFactorData row in Tables.FactorDataList)
            {
                if (row.Index == 1 && row.PrestigeLevel > last)
                {
                    last = row.PrestigeLevel;
                }
            }
            User.GetUserCommonData().GetCurrentBaseData().PrestigeLevel = last;
            Assert.False(User.CanPrestige());
        }

        [Fact]
        public void OfflineTimeSinceTheStampPaysTheIdleIncome()
        {
            Launch();
            User.GetUserCommonData().GetCurrentBaseData().IdleCash = 3;
            User.Offline();
            User.GetUserCommonData().OfflineStartTime -= 100;
            User.GetUserCommonData().GetCurrentBaseData().OfflineStartTime -= 100;
            User.Save();

            Restart();
            Launch();

            var offline = IdleXOfflineTimeController.Instance;
            Assert.InRange(offline.OfflineTime, 100, 102);
            long baseOffline = User.GetUserCommonData().GetCurrentBaseData().OfflineTime;
            Assert.InRange(baseOffline, 100, 102);
            Assert.Equal(3.0 * baseOffline, offline.BaseIncome);
        }

        [Fact]
        public void ShortAbsencesEarnNoOfflineTime()
        {
            Launch();
            User.Offline();
            User.GetUserCommonData().OfflineStartTime -= 5;
            User.Save();

            Restart();
            Launch();

            Assert.Equal(0, IdleXOfflineTimeController.Instance.OfflineTime);
        }
    }
}
