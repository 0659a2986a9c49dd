/*
 * Launches the game the way a device would, then checks the launch, one full earning cycle on the
 * first floor, and saving through quit and restart. StartGame drives the launch view and the loop,
 * and the screen is then read and tapped by path. After the unlock the cash is 0, so later checks
 * can compare cash with the goods produced.
 */
using System.Linq;
using IdleXGameData;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace IdleX.Tests
{
    /// <summary>
    /// The launch as a device runs it: the launch view, the loop, taps on the screen.
    /// </summary>
    public class StartTests : GameTest
    {
        private const string Cash = "IdleXMainView/Cash/m_TxtCurrentCash";
        private const string FirstFloor = "Floors/IdleXWorkerView(Clone)/";

        private static double PlayerCash => IdleXUserDataController.Instance.GetUserCommonData().GetCurrentCash();

        [Fact]
        public void LaunchReachesTheMainViewAndHidesTheLoadingScreen()
        {
            StartGame();

            Assert.Equal("10", TextAt(Cash));
            GameObject launch = EngineLoop.Roots.First(go => go.name == "IdleXLaunch(Clone)");
            // The launch object stays in the roots, but its Container is switched off once the
            // main view is reached.
            Assert.False(launch.transform.Find("Container").gameObject.activeSelf);
        }

        [Fact]
        public void FirstFloorGoodsGoUpTheElevatorAndCustomersPayForThem()
        {
            StartGame();
            // The working button of a locked floor cannot be tapped.
            Assert.False(TextScreen.Tap(FirstFloor + "m_WorkingBtn"));
            Tap(FirstFloor + "LockView/UnlockBtns/UnlockWithCashBtn");
            // The 10 starting cash goes exactly to the unlock.
            Assert.Equal(0, PlayerCash);
            EngineLoop.Run(3);

            Tap(FirstFloor + "m_WorkingBtn");
            EngineLoop.Run(20);
            double produced = double.Parse(TextAt(FirstFloor + "GoodsStoragePlace/Counter/AmountText"));
            Assert.True(produced > 0);

            Tap("ElevatorShaft/m_WorkingBtn");
            EngineLoop.Run(30);
            // The elevator empties the floor's storage.
            Assert.Equal("0", TextAt(FirstFloor + "GoodsStoragePlace/Counter/AmountText"));

            Tap("Market/m_WorkingBtn");
            EngineLoop.Run(30);
            // The market pays one cash per unit of goods, and the readout shows the same number as
            // plain text.
            Assert.Equal(produced, PlayerCash);
            Assert.Equal(produced.ToString(), TextAt(Cash));
        }

        [Fact]
        public void QuitSavesAndTheNextLaunchShowsTheSameCash()
        {
            StartGame();
            Tap(FirstFloor + "LockView/UnlockBtns/UnlockWithCashBtn");
            EngineLoop.Quit();

            Restart();
            StartGame();

            Assert.Equal("0", TextAt(Cash));
            Assert.Equal("1", TextAt(FirstFloor + "m_FloorText"));
            // After the restart the floor is bought, at level 1, and no unlock price is shown.
            Assert.Null(TextAt(FirstFloor + "LockView/UnlockBtns/UnlockWithCashBtn/UnlockWithCashNumText"));
        }
    }
}
