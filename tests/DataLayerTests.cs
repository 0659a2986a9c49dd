/*
 * Launches the data layer as the game does and checks the state it produces through the user-data
 * singleton, the game-data tables and the calculator. Every test calls Launch first; the second
 * test saves, calls Restart and launches again, so it reads the state that a relaunch loads back.
 */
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
        public void ShortAbsencesEarnNoOfflineTime()
        {
            Launch();
            User.Offline();
            // After Offline, the recorded start is moved back by only 5, so the absence looks
            // short. Save must come before Restart, or the relaunch would not see the change.
            User.GetUserCommonData().OfflineStartTime -= 5;
            User.Save();

            Restart();
            Launch();

            // An absence this short must give zero offline time, not a small partial amount.
            Assert.Equal(0, IdleXOfflineTimeController.Instance.OfflineTime);
        }
    }
}
