/*
 * Hires, assigns, unassigns and sells managers and runs their skills through the manager screens
 * and the overview tab, checking prices, cash and stage speeds in the user data. PlayToManagers
 * plays the first floor, elevator and market by hand and raises floor 1 to Lv10. HireFrom opens a
 * stage's manager view, hires once and closes it. Interactable reads a button's enabled flag from
 * the text dump. Stored parses floor 1's storage counter, so tests can see production stop and
 * start again.
 */
using System.Linq;
using GameUtil;
using GiftVideoAds;
using IdleXGameData;
using IdleXModel;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace IdleX.Tests
{
    /// <summary>
    /// Managers from their screens: hire, assign, sell, skills and the overview tab.
    /// </summary>
    public class ManagerTests : GameTest
    {
        /// <summary>
        /// Floor 1's view has no "#n" suffix, unlike the floors after it.
        /// </summary>
        private const string FirstFloor = "Floors/IdleXWorkerView(Clone)/";
        private const string FloorManager = FirstFloor + "ManagerButton/ManagerBtn";
        private const string ElevatorManager = "ElevatorManagerBtn";
        private const string MarketManager = "CustomerManagerBtn";
        private const string Hire = "IdleXManagerView/HireBtn";
        private const string Card = "IdleXManagerItem(Clone)/";
        private const string Storage = FirstFloor + "GoodsStoragePlace/Counter/AmountText";

        private static IdleXManagerDataModel Managers => IdleXUserDataController.Instance.GetUserData().ManagerDataModel;
        private static double Cash => IdleXUserDataController.Instance.GetUserCommonData().GetCurrentCash();
        /// <summary>
        /// Idle income from the cash data is the sign the market earns on its own; it stays 0 until
        /// the market has a manager.
        /// </summary>
        private static double IdleCash => IdleXUserDataController.Instance.GetUserData().CashData.IdleCash;

        /// <summary>The first floor, elevator and market played by hand, then floor 1 raised to Lv10 (managers and the tab show from Lv5 and Lv10).</summary>
        private static void PlayToManagers()
        {
            StartGame();
            Tap(FirstFloor + "LockView/UnlockBtns/UnlockWithCashBtn");
            EngineLoop.Run(3);
            Tap(FirstFloor + "m_WorkingBtn");
            // Each stage is started by hand and given time to finish, so goods reach the market
            // and cash comes in.
            EngineLoop.Run(20);
            Tap("ElevatorShaft/m_WorkingBtn");
            EngineLoop.Run(30);
            Tap("Market/m_WorkingBtn");
            EngineLoop.Run(30);
            // Nine levels from Lv1 give Lv10, where the manager buttons and the tab are available.
            IdleXUserDataController.Instance.WorkerUpgrade(1, 9);
            // One frame lets the views show the new level before a test taps.
            EngineLoop.Step();
        }

        /// <summary>
        /// Tap fails only when a button is missing; an unaffordable hire passes silently, so
        /// callers add cash first.
        /// </summary>
        private static void HireFrom(string managerButton)
        {
            Tap(managerButton);
            Tap(Hire);
            Tap("IdleXManagerView/BackBtn");
        }

        private static bool Interactable(string path)
        {
            // Single throws unless exactly one button line ends with the path; only a plain
            // "[button]" counts as interactable, so "…/HireBtn [button, not interactable]" returns
            // false.
            string line = TextScreen.Dump().Split('\n').Single(l => l.EndsWith("/" + path + " [button]") || l.EndsWith("/" + path + " [button, not interactable]"));
            return line.EndsWith(" [button]");
        }

        private static double Stored => double.Parse(TextAt(Storage));

        [Fact]
        public void HireFromEachStageFillsItsSlotByTheCostTableAndTheStagesWorkByThemselves()
        {
            PlayToManagers();
            // Taking away all cash makes the 100 hire unaffordable, so the tap below must leave
            // the slot empty.
            IdleXUserDataController.Instance.ChangeCash(false, Cash);
            Tap(FloorManager);
            Assert.Equal("100", TextAt("HireBtn/CostText"));
            Assert.False(Interactable(Hire));
            Tap(Hire);
            Assert.Null(Managers.AssignWorkerManagerDataList[0]);

            IdleXUserDataController.Instance.ChangeCash(true, 1000);
            Assert.True(Interactable(Hire));
            // The first hire fills the empty slot; later hires go to the hired list while the
            // first stays assigned.
            Tap(Hire);
            IdleXManagerData first = Managers.AssignWorkerManagerDataList[0];
            Assert.Equal(first.Name, TextAt("AssignedManager/m_TxtName"));
            Assert.Equal("250", TextAt("HireBtn/CostText"));
            Tap(Hire);
            Assert.Same(first, Managers.AssignWorkerManagerDataList[0]);
            Assert.Equal(250, Managers.HiredWorkerManagerData.Single().buyCost);
            // Prices grow 2.5 times per hire: 100, 250, 625, so 1000 - 100 - 250 leaves 650.
            Assert.Equal("625", TextAt("HireBtn/CostText"));
            Assert.Equal(650, Cash);
            Tap("IdleXManagerView/BackBtn");

            Tap(ElevatorManager);
            // The elevator's first hire costs 150, leaving 500, and the cash earned while away
            // stays 0 until the market has a manager.
            Assert.Equal("150", TextAt("HireBtn/CostText"));
            Tap(Hire);
            Tap("IdleXManagerView/BackBtn");
            Assert.NotNull(Managers.AssignElevatorManagerData);
            Assert.Equal(0, IdleCash);

            HireFrom(MarketManager);
            Assert.Equal(200, Managers.AssignCustomerManagerData.buyCost);
            // The market hire costs 200, leaving 300, and then the market earns on its own.
            Assert.Equal(300, Cash);
            Assert.True(IdleCash > 0);
            EngineLoop.Run(60);
            Assert.True(Cash > 300);
        }

        [Fact]
        public void UnassignStopsTheStageAndAssignOnTheCardStartsItAgain()
        {
            PlayToManagers();
            IdleXUserDataController.Instance.ChangeCash(true, 1000);
            Tap(FloorManager);
            Tap(Hire);
            Tap(Hire);
            // With a manager, the floor fills its store in ten seconds.
            EngineLoop.Run(10);
            Assert.True(Stored > 0);

            IdleXManagerData first = Managers.AssignWorkerManagerDataList[0];
            Tap("AssignedManager/UnassignBtn");
            Assert.Null(Managers.AssignWorkerManagerDataList[0]);
            Assert.Equal(2, Managers.HiredWorkerManagerData.Count);
            // The first ten seconds after unassigning let the ongoing work end; the counter must
            // then hold still for ten more.
            EngineLoop.Run(10);
            double stopped = Stored;
            EngineLoop.Run(10);
            Assert.Equal(stopped, Stored);

            // The assigned card is expected to be the manager that was unassigned, so the hired
            // list returns to one.
            Tap(Card + "AssignBtn");
            Assert.Equal(first.Name, TextAt("AssignedManager/m_TxtName"));
            Assert.Single(Managers.HiredWorkerManagerData);
            EngineLoop.Run(10);
            Assert.True(Stored > stopped);
            Tap("IdleXManagerView/BackBtn");

            HireFrom(ElevatorManager);
            HireFrom(MarketManager);
            Assert.True(IdleCash > 0);
            Tap(MarketManager);
            Tap("AssignedManager/UnassignBtn");
            // Unassigning the market manager stops income while away; assigning it again restarts
            // it.
            Assert.Equal(0, IdleCash);
            Tap(Card + "AssignBtn");
            Assert.True(IdleCash > 0);
        }

        [Fact]
        public void SellAnUnassignedManagerForHalfOrForAllAfterAVideo()
        {
            PlayToManagers();
            IdleXUserDataController.Instance.ChangeCash(true, 1000);
            Tap(FloorManager);
            Tap(Hire);
            Tap(Hire);
            // Three hires cost 100, 250 and 625, so 975 is spent and 25 is left.
            Tap(Hire);
            Assert.Null(TextAt("AssignedManager/AssignedSellBtn"));
            double cash = Cash;

            Tap(Card + "SellBtn");
            IdleXManagerData sold = Managers.HiredWorkerManagerData[0];
            // The video sale's price label shows the full buy cost, and a plain sale pays half of
            // it.
            Assert.Equal(sold.buyCost.ToString(), TextAt("IdleXManagerSellView/VideoSellBtn/PriceText"));
            Tap("IdleXManagerSellView/SellHalfBtn");
            Assert.Equal(cash + sold.buyCost / 2, Cash);
            Assert.DoesNotContain(sold, Managers.HiredWorkerManagerData);
            Assert.Equal("Manager sold for " + NumberUnit.MinifyFormat(sold.buyCost / 2), TextAt("IdleXLabelTipsView(Clone)/Tips"));
            EngineLoop.Run(1);

            cash = Cash;
            sold = Managers.HiredWorkerManagerData.Single();
            Tap(Card + "SellBtn");
            Tap("IdleXManagerSellView/VideoSellBtn");
            EngineLoop.Run(1);
            Assert.Equal(cash + sold.buyCost, Cash);
            Assert.Empty(Managers.HiredWorkerManagerData);
            Assert.Null(TextAt(Card + "m_TxtName"));
            Assert.Null(TextAt("IdleXManagerSellView/VideoSellBtn/PriceText"));
            // Selling does not lower the count that prices the next hire.
            Assert.Equal("1.56K", TextAt("HireBtn/CostText"));
        }

        [Fact]
        public void AnUnwatchedVideoSellsNothing()
        {
            PlayToManagers();
            IdleXUserDataController.Instance.ChangeCash(true, 1000);
            Tap(FloorManager);
            Tap(Hire);
            Tap(Hire);
            double cash = Cash;
            // With no video ready, six seconds pass without a sale and the sell view stays open.
            GiftVideoAdsHelper.TestNoVideoReady = true;
            Tap(Card + "SellBtn");
            Tap("IdleXManagerSellView/VideoSellBtn");
            EngineLoop.Run(6);

            Assert.Equal(cash, Cash);
            Assert.Single(Managers.HiredWorkerManagerData);
            Assert.NotNull(TextAt("IdleXManagerSellView/VideoSellBtn/PriceText"));
        }

        [Fact]
        public void PlayScreenSkillRunsItsTimeThenCoolsDownBeforeItCanStartAgain()
        {
            PlayToManagers();
            IdleXUserDataController.Instance.ChangeCash(true, 1000);
            HireFrom(FloorManager);
            IdleXManagerData manager = Managers.AssignWorkerManagerDataList[0];
            IdleXWorkerData floor = IdleXUserDataController.Instance.GetUserData().WorkerDataModle.WorkerDataList[0];
            // The base speed is read with the manager assigned, so the skill check is a pure
            // multiplication by SkillValueX.
            double speed = floor.GetCreateSpeed(manager);

            Tap(FirstFloor + "SkillButton/SkillBtn");
            Assert.True(manager.isSkillOn);
            Assert.Equal(speed * manager.SkillValueX, floor.GetCreateSpeed(manager));
            // The skill runs for 30 seconds; its button is hidden while it runs.
            Assert.Equal("30s", TextAt(FirstFloor + "SkillButton/m_TxtTime"));
            Assert.Null(TextAt(FirstFloor + "SkillButton/SkillBtn"));

            // Thirty-one seconds end the skill, yet the button stays hidden and the manager view
            // shows "Ready in" during the cooldown.
            EngineLoop.Run(31);
            Assert.False(manager.isSkillOn);
            Assert.Equal(speed, floor.GetCreateSpeed(manager));
            Assert.Null(TextAt(FirstFloor + "SkillButton/SkillBtn"));
            Tap(FloorManager);
            Assert.False(Interactable("AssignedSkillBtn"));
            Assert.Equal("Ready in", TextAt("AssignedManager/m_TxtSkillTip"));
            Tap("IdleXManagerView/BackBtn");

            // After 120 more seconds the effect time is 0 and the skill can start again.
            EngineLoop.Run(120);
            Assert.Equal(0, manager.SkillEffectTime);
            Tap(FirstFloor + "SkillButton/SkillBtn");
            Assert.True(manager.isSkillOn);

            // After a relaunch the running skill shows on its own floor only.
            IdleXUserDataController.Instance.ChangeCash(true, 1000);
            // Floor 2 is bought so there is a second floor whose skill text must stay empty after
            // the relaunch.
            Tap("Floors/IdleXWorkerView(Clone)#2/LockView/UnlockBtns/UnlockWithCashBtn");
            EngineLoop.Run(3);
            EngineLoop.Quit();
            Restart();
            StartGame();
            // Floor 1's running skill still shows a seconds countdown after the relaunch.
            Assert.EndsWith("s", TextAt(FirstFloor + "SkillButton/m_TxtTime"));
            Assert.Equal("", TextAt("Floors/IdleXWorkerView(Clone)#2/SkillButton/m_TxtTime"));
        }

        [Fact]
        public void SkillsFromTheCardTheOverviewRowAndActivateAll()
        {
            PlayToManagers();
            IdleXUserDataController.Instance.ChangeCash(true, 1000);
            HireFrom(FloorManager);
            HireFrom(ElevatorManager);
            HireFrom(MarketManager);
            IdleXUserDataModel user = IdleXUserDataController.Instance.GetUserData();
            IdleXManagerData elevator = Managers.AssignElevatorManagerData;
            IdleXManagerData market = Managers.AssignCustomerManagerData;
            double move = user.ElevatorDataModel.ElevatorData.GetMovementSpeedRate(elevator);
            float walk = user.CustomerDataModel.CustomerData.GetCustomerWalkingSpeedRate(market);

            Tap(ElevatorManager);
            Tap("AssignedManager/AssignedSkillBtn");
            // A skill started from the manager card multiplies the elevator speed by SkillValueX.
            Assert.Equal(move * elevator.SkillValueX, user.ElevatorDataModel.ElevatorData.GetMovementSpeedRate(elevator));
            Tap("IdleXManagerView/BackBtn");

            Tap("ManagersTog");
            EngineLoop.Step();
            // On the overview tab, the elevator's skill button is off because its skill is already
            // running.
            Assert.False(Interactable("Elevator/Row/Skill/SkillBtn"));
            Tap("Market/Row/Skill/SkillBtn");
            Assert.Equal(walk * market.SkillValueX, user.CustomerDataModel.CustomerData.GetCustomerWalkingSpeedRate(market));
            Assert.True(Interactable("ActiveAllBtn"));
            // Activate All starts the remaining floor skill and is then off, since every skill is
            // running.
            Tap("ActiveAllBtn");
            Assert.True(Managers.AssignWorkerManagerDataList[0].isSkillOn);
            Assert.False(Interactable("ActiveAllBtn"));

            EngineLoop.Run(40);
            // Forty seconds outlast the skills, but during the cooldown Activate All starts
            // neither and the market row reads "Ready in".
            Assert.False(elevator.isSkillOn || market.isSkillOn);
            Tap("ActiveAllBtn");
            Assert.False(elevator.isSkillOn || market.isSkillOn);
            Assert.Equal("Ready in", TextAt("Market/Row/Skill/SkillTip"));
        }

        [Fact]
        public void AMarketSkillStartedWhileAShopperLeavesEndsThatVisitOnce()
        {
            PlayToManagers();
            IdleXUserDataController.Instance.ChangeCash(true, 1000);
            HireFrom(MarketManager);
            IdleXView.IdleXCustomer leaving = null;
            // Frames step one at a time until a shopper is leaving, so the skill starts during
            // that walk out.
            while (leaving == null)
            {
                EngineLoop.Step();
                leaving = EngineLoop.Roots.SelectMany(r => r.GetComponentsInChildren<IdleXView.IdleXCustomer>())
                    .FirstOrDefault(c => c.State == IdleXView.IdleXCustomer.CustomerState.GetOut);
            }
            Tap("CustomerSkillButton/CustomerSkillBtn");
            Assert.True(Managers.AssignCustomerManagerData.isSkillOn);

            // The shopper walks out once, then comes back for one new visit.
            int visits = 0;
            // Over 150 frames each switch into WaitDoor counts as one visit; exactly one is
            // expected.
            for (int frame = 0; frame < 150; frame++)
            {
                var before = leaving.State;
                EngineLoop.Step();
                if (leaving.State == IdleXView.IdleXCustomer.CustomerState.WaitDoor && before != leaving.State)
                {
                    visits++;
                }
            }
            Assert.Equal(1, visits);
        }

        [Fact]
        public void ManagersTabShowsEachStageIncomeAndSkill()
        {
            PlayToManagers();
            IdleXUserDataController.Instance.ChangeCash(true, 1000);
            HireFrom(FloorManager);
            HireFrom(ElevatorManager);
            IdleXUserDataModel user = IdleXUserDataController.Instance.GetUserData();

            Tap("ManagersTog");
            EngineLoop.Step();
            const string row = "Businesses/List/IdleXManagerOverviewItem(Clone)/";
            // Only the floor and the elevator have managers, so floor 1 is the only business row
            // and shows 100%.
            string floorIncome = NumberUnit.MinifyFormat(user.WorkerDataModle.WorkerDataList[0].GetTotalCreater(Managers.AssignWorkerManagerDataList[0])) + "/s";
            Assert.Equal(floorIncome, TextAt("Businesses/m_TxtTotal"));
            Assert.Equal(floorIncome, TextAt(row + "Total/TotalText"));
            Assert.Equal("100%", TextAt(row + "Total/PercentText"));
            Assert.Equal("Production Speed", TextAt(row + "Skill/SkillName"));
            Assert.Equal(NumberUnit.MinifyFormat(user.ElevatorDataModel.ElevatorData.GetTotalTrans(Managers.AssignElevatorManagerData)) + "/s", TextAt("Elevator/m_TxtTotal"));
            Assert.Equal("Movement Speed", TextAt("Elevator/Row/Skill/SkillName"));
            // The market has no manager, so its total is computed with null and its row shows no
            // skill name or percent.
            Assert.Equal(NumberUnit.MinifyFormat(user.CustomerDataModel.CustomerData.GetTotalCustom(null)) + "/s", TextAt("Market/m_TxtTotal"));
            Assert.Null(TextAt("Market/Row/Skill/SkillName"));
            Assert.Null(TextAt("Market/Row/Total/PercentText"));

            // Closing the overview removes its texts, and the tab stays available to open again.
            Tap("IdleXMarketOverView/BackBtn");
            EngineLoop.Run(1);
            Assert.Null(TextAt("Elevator/m_TxtTotal"));
            Assert.True(Interactable("ManagersTog"));
        }
    }
}
