/*
 * Plays floors, the floor-6 barrier, upgrades, the first-play guide and the scroll buttons through
 * the screen. Each test taps scene paths, advances EngineLoop by seconds and compares on-screen
 * text with data read from IdleXUserDataController. Floor builds a floor view's path, Price reads
 * a floor's cash price, and OwnFloors sets up owned floors for most tests. UpgradeToTheTop runs
 * one upgrade sequence for the floor, elevator and market views, given the start level and the
 * diamonds expected at the end. Tests that relaunch call EngineLoop.Quit, Restart and StartGame,
 * so the game reloads from the same save folder.
 */
using System.Linq;
using GameUtil;
using IdleXGameData;
using IdleXModel;
using IdleXView;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace IdleX.Tests
{
    /// <summary>Floors, barrier, upgrades, the first-play guide and the scroll shortcuts, from their screens.</summary>
    public class FloorTests : GameTest
    {
        private const string WorkerUp = "IdleXWorkerUpgradeView/";
        private const string Buy = "LockView/UnlockBtns/UnlockWithCashBtn";
        /// <summary>
        /// The barrier is found under the sixth floor view (suffix "#6"), the floor the barrier
        /// tests reach after owning floors 1 to 5.
        /// </summary>
        private const string Barrier = "Floors/IdleXWorkerView(Clone)#6/BarrierView/";

        private static IdleXUserDataController User => IdleXUserDataController.Instance;
        private static double Cash => User.GetUserCommonData().GetCurrentCash();
        private static int Diamonds => User.GetUserCommonData().SuperCash;
        private static IdleXWorkerDataModel Workers => User.GetUserData().WorkerDataModle;
        /// <summary>
        /// WorkerDataList is indexed from zero, so floor n reads entry n - 1 (Price(6) reads index
        /// 5); the UpgradeCost of its first level entry is the cash added before a floor is bought.
        /// </summary>
        private static double Price(int floor) => IdleXGameDataController.Instance.GetGameData().WorkerDataList[floor - 1][0].UpgradeCost;

        /// <summary>
        /// Only the first clone has no suffix: Floor(1) is "Floors/IdleXWorkerView(Clone)/" and
        /// Floor(3) is "Floors/IdleXWorkerView(Clone)#3/"; the trailing slash lets callers append
        /// child names.
        /// </summary>
        private static string Floor(int n) => "Floors/IdleXWorkerView(Clone)" + (n > 1 ? "#" + n : "") + "/";

        /// <summary>The keys of the guide hands on screen.</summary>
        private static string[] Hands() => EngineLoop.Roots.SelectMany(r => r.GetComponentsInChildren<IdleXGuideIcon>())
            .Select(i => i.GuideItemKey.Replace("IDLEX_GUIDE_KEY_", "")).OrderBy(k => k).ToArray();

        /// <summary>Whether the button at the path is on screen and can be pressed.</summary>
        private static bool On(string path) => TextScreen.Dump().Contains(path + " [button]\n");

        /// <summary>Whether the HUD upgrade button shows its arrow (the first of that name: floor 1's for a floor).</summary>
        private static bool ArrowUp(string hud) => EngineLoop.Roots.SelectMany(r => r.GetComponentsInChildren<IdleXUpgradeButton>())
            .First(b => b.name == hud.Split('/').Last()).transform.Find("m_ImgUpgrade").gameObject.activeSelf;

        /// <summary>A tap that checks the cash taken is the price the popup showed.</summary>
        private static void PayShown(string view)
        {
            // The label is read before the tap because the tap changes the level and so the next
            // price; both sides go through MinifyFormat, so "1.56K" on screen must match the
            // formatted difference in cash.
            string shown = TextAt(view + "UpgradeBtn/Cost");
            double before = Cash;
            Tap(view + "UpgradeBtn");
            Assert.Equal(shown, NumberUnit.MinifyFormat(before - Cash));
        }

        /// <summary>The view's Upgrade button pressed, held, then let go.</summary>
        private static void Hold(string view, float seconds)
        {
            // A tap's own repeat check comes 0.2 s after it; the hold starts once that has passed.
            EngineLoop.Run(0.5f);
            // The view is found through the window manager under "UpgradeView/" with the trailing
            // slash trimmed, so "IdleXWorkerUpgradeView/" becomes
            // "UpgradeView/IdleXWorkerUpgradeView".
            GameObject button = IdleXWindowManager.GetView("UpgradeView/" + view.TrimEnd('/')).transform.Find("UpgradeBtn").gameObject;
            var data = new PointerEventData();
            // Every pointer handler on the button is called directly with one shared event object,
            // so the press needs no event system, and the release below goes to the same handlers.
            foreach (var h in button.GetComponents<IPointerDownHandler>()) h.OnPointerDown(data);
            EngineLoop.Run(seconds);
            foreach (var h in button.GetComponents<IPointerUpHandler>()) h.OnPointerUp(data);
            // The half second after release lets the upgrade made on release and the redraw finish
            // before the caller reads the level.
            EngineLoop.Run(0.5f);
        }

        /// <summary>Floor 1 bought, set to Lv10 by the controller, floors 2..n bought from their panels.</summary>
        private static void OwnFloors(int n)
        {
            StartGame();
            // The first floor costs 10 and the game starts with exactly that, so cash is 0
            // afterwards.
            Tap(Floor(1) + Buy);
            // Three seconds let the unlock panel slide away before the floor is used.
            EngineLoop.Run(3);
            // Nine levels on top of Lv1 give Lv10, the level that offers the next floor.
            User.WorkerUpgrade(1, 9);
            for (int i = 2; i <= n; i++)
            {
                // Exactly the floor's price is added before each purchase; when n is 1 the loop
                // does not run.
                User.ChangeCash(true, Price(i));
                Tap(Floor(i) + Buy);
                EngineLoop.Run(3);
            }
        }

        [Fact]
        public void TheFirstPlayGuideLeadsFromTheFirstFloorToTheUpgradeAndManagerButtons()
        {
            StartGame();
            // Hands are sorted, so a fresh game expects the floor-click hand and the unlock hand,
            // in that order.
            Assert.Equal(new[] { "FIRST_CLICK_WORKER", "FIRST_UNLOCK_WORKER" }, Hands());
            Assert.Null(TextAt("ElevatorShaft/Elevator/m_CurrentAmountText"));

            Tap(Floor(1) + Buy);
            // Buying the floor removes only the unlock hand.
            Assert.Equal(new[] { "FIRST_CLICK_WORKER" }, Hands());
            EngineLoop.Run(3);
            Tap(Floor(1) + "m_WorkingBtn");
            Assert.Empty(Hands());
            // Twenty seconds of work put goods at the elevator, so its amount text appears and the
            // guide moves on.
            EngineLoop.Run(20);
            Assert.NotNull(TextAt("ElevatorShaft/Elevator/m_CurrentAmountText"));
            Assert.Equal(new[] { "FIRST_CLICK_ELEVATOR" }, Hands());

            Tap("ElevatorShaft/m_WorkingBtn");
            Assert.Empty(Hands());
            EngineLoop.Run(30);
            Assert.Equal(new[] { "FIRST_CLICK_CUSTOMER" }, Hands());
            Tap("Market/m_WorkingBtn");
            Assert.Empty(Hands());
            EngineLoop.Run(30);
            Assert.True(Cash > 0);

            // From floor 1's upgrade button: manager buttons at Lv5; upgrades and floor 2 at Lv10.
            Assert.Null(TextAt(Floor(1) + "ManagerButton/ManagerBtn"));
            // 1000 cash covers the four single steps and the ten-level step below.
            User.ChangeCash(true, 1000);
            Tap(Floor(1) + "UpgradeButton/m_BtnUpgrade");
            Tap(WorkerUp + "Up1");
            // Four single steps take floor 1 from Lv1 to Lv5, the level that shows its manager
            // button but not yet the elevator upgrade.
            for (int i = 0; i < 4; i++)
            {
                Tap(WorkerUp + "UpgradeBtn");
            }
            Assert.True(On(Floor(1) + "ManagerButton/ManagerBtn"));
            Assert.False(On("ElevatorUpgradeButton/m_BtnUpgrade"));
            // One ten-level step from Lv5 gives Lv15, past the Lv10 that opens both upgrade
            // buttons and floor 2.
            Tap(WorkerUp + "Up10");
            Tap(WorkerUp + "UpgradeBtn");
            Assert.Equal("Lv.15", TextAt(Floor(1) + "UpgradeButton/m_TxtUpgrade"));
            Assert.True(On("ElevatorUpgradeButton/m_BtnUpgrade"));
            Assert.True(On("CustomerUpgradeButton/m_BtnUpgrade"));
            Assert.True(On(Floor(2) + Buy));
        }

        /// <summary>
        /// From the HUD button: x1 off without cash, then tapped; x10 held for 0.3 s (one upgrade
        /// after 0.2 s, one on release); Max with little cash; x10 past level 50; Max near the top;
        /// then x50 to the top from the view opened again; Max, and off.
        /// </summary>
        private static void UpgradeToTheTop(string hud, string view, int level, int diamonds)
        {
            OwnFloors(1);
            Tap(hud + "/m_BtnUpgrade");
            // Cash is 0 here, so Max falls back to one level and its cost must equal the x1 cost
            // read after it.
            Tap(view + "UpMax");
            string oneLevel = TextAt(view + "UpgradeBtn/Cost");
            Tap(view + "Up1");
            Assert.Equal(oneLevel, TextAt(view + "UpgradeBtn/Cost"));
            Assert.False(On(view + "UpgradeBtn"));
            // 1e8 is enough for every step up to the Max step below.
            User.ChangeCash(true, 1e8);
            PayShown(view);
            Tap(view + "Up10");
            // One x10 upgrade comes after 0.2 s and one on release, so the level is start + 1 +
            // 20: 31 for the floor, 22 for the elevator or market.
            Hold(view, 0.3f);
            Assert.Equal("Lv." + (level + 21), TextAt(hud + "/m_TxtUpgrade"));
            // Cash is cut to 2000, so Max buys only what that covers and the button is off
            // afterwards.
            User.ChangeCash(false, Cash - 2000);
            Tap(view + "UpMax");
            // The number of levels is parsed from the "Level up xN" label, so the expected level
            // follows whatever Max offers.
            int levels = int.Parse(TextAt(view + "LevelUpNum").Replace("Level up x", ""));
            PayShown(view);
            Assert.Equal("Lv." + (level + 21 + levels), TextAt(hud + "/m_TxtUpgrade"));
            Assert.False(On(view + "UpgradeBtn"));
            User.ChangeCash(true, 1e12);
            Tap(view + "Up10");
            // Ten-level steps run until the level is at least 50; the level is parsed from "Lv.N"
            // by skipping its first three characters.
            while (int.Parse(TextAt(hud + "/m_TxtUpgrade").Substring(3)) < 50)
            {
                PayShown(view);
            }
            // At Lv58 with cash for one of the last two levels, Max offers that one.
            Tap(view + "Up1");
            double cost = 0;
            // cost ends up holding the price paid for the single level that reached 58.
            while (int.Parse(TextAt(hud + "/m_TxtUpgrade").Substring(3)) < 58)
            {
                cost = Cash;
                PayShown(view);
                cost -= Cash;
            }
            // Keeping 1.5 times that price is expected to buy exactly one more level (Max shows
            // x1), leaving Lv59 and too little for Lv60.
            User.ChangeCash(false, Cash - 1.5 * cost);
            Tap(view + "UpMax");
            Assert.Equal("Level up x1", TextAt(view + "LevelUpNum"));
            PayShown(view);
            // Without the cash for the last level, the HUD button shows no arrow.
            Assert.False(ArrowUp(hud));
            User.ChangeCash(true, 1e12);
            // Opened again past the last boost level but one, x50 still goes to the top.
            Tap(view + "BackBtn");
            Tap(hud + "/m_BtnUpgrade");
            // Reopened at Lv59, the x50 step still stops at the top, Lv60.
            Tap(view + "Up50");
            PayShown(view);
            Assert.Equal("Lv.60", TextAt(hud + "/m_TxtUpgrade"));
            // The diamonds parameter is the total the player holds at the top: 6 for the floor, 45
            // for the elevator or market.
            Assert.Equal(diamonds, Diamonds);
            Assert.Equal("Max", TextAt(view + "UpgradeBtn/Cost"));
            Assert.Equal("Max level reached.", TextAt(view + "NextBoostLevel"));
            Assert.False(On(view + "UpgradeBtn"));
        }

        [Fact]
        public void AFloorUpgradesByOneTenFiftyAndMaxByTapAndHoldForThePriceShown()
        {
            // OwnFloors leaves floor 1 at Lv10, hence the start level 10.
            UpgradeToTheTop(Floor(1) + "UpgradeButton", "IdleXWorkerUpgradeView/", 10, 6);
        }

        [Fact]
        public void TheElevatorUpgradesForThePriceShownAndPaysDiamondsAtTheMarkedLevels()
        {
            // The elevator has not been upgraded in setup, so it starts at Lv1.
            UpgradeToTheTop("ElevatorUpgradeButton", "IdleXElevatorUpgradeView/", 1, 45);
        }

        [Fact]
        public void TheMarketUpgradesForThePriceShownAndLetsMoreCustomersIn()
        {
            UpgradeToTheTop("CustomerUpgradeButton", "IdleXCustomerUpgradeView/", 1, 45);
            // The customer count in the data must be above 3 and must match the number of customer
            // objects in the scene.
            int customers = User.GetUserData().CustomerDataModel.CustomerData.CustomersNum;
            Assert.True(customers > 3);
            Assert.Equal(customers, EngineLoop.Roots.SelectMany(r => r.GetComponentsInChildren<IdleXCustomer>()).Count());
        }

        [Fact]
        public void ANewFloorIsBoughtWithCashOnceAffordableAndTheElevatorStopsAtIt()
        {
            StartGame();
            // The first floor costs 10; cash at 0 after buying shows the game starts with exactly
            // 10.
            Assert.Equal("10", TextAt(Floor(1) + Buy + "/UnlockWithCashNumText"));
            Tap(Floor(1) + Buy);
            Assert.Equal(0, Cash);
            EngineLoop.Run(3);
            // Relaunched before Lv10, the next floor is set up at launch and again at Lv10.
            EngineLoop.Quit();
            Restart();
            StartGame();
            User.WorkerUpgrade(1, 9);

            Assert.Equal("100", TextAt(Floor(2) + Buy + "/UnlockWithCashNumText"));
            // 99 is one short of floor 2's price of 100, so its buy button stays off.
            User.ChangeCash(true, 99);
            Assert.False(On(Floor(2) + Buy));
            // Cash is now 200; after the 100 payment, 100 is left.
            User.ChangeCash(true, 101);
            Tap(Floor(2) + Buy);
            Assert.Equal(100, Cash);
            // Cash that comes in while the panel slides away does not offer the floor again.
            User.ChangeCash(true, 1);
            Assert.False(On(Floor(2) + Buy));
            EngineLoop.Run(3);
            Assert.Equal("Lv.1", TextAt(Floor(2) + "UpgradeButton/m_TxtUpgrade"));

            Tap(Floor(1) + "m_WorkingBtn");
            Tap(Floor(2) + "m_WorkingBtn");
            // Both floors work for 20 seconds so floor 2 holds goods.
            EngineLoop.Run(20);
            Assert.NotEqual("0", TextAt(Floor(2) + "GoodsStoragePlace/Counter/AmountText"));
            // The elevator is raised 30 levels so that 40 seconds of one run empty floor 2's
            // store.
            User.ElevatorUpgrade(30);
            Tap("ElevatorShaft/m_WorkingBtn");
            EngineLoop.Run(40);
            Assert.Equal("0", TextAt(Floor(2) + "GoodsStoragePlace/Counter/AmountText"));
        }

        [Fact]
        public void ANewFloorIsBoughtWithDiamondsThroughTheConfirmAndTooFewOpenTheNoDiamondsView()
        {
            OwnFloors(2);
            string diamondBtn = Floor(3) + Buy.Replace("Cash", "SuperCash");
            // The diamond price is hidden until managers give idle income.
            Assert.Null(TextAt(diamondBtn + "/UnlockWithSuperCashNumText"));
            // Idle income, and so a diamond price under 10000, comes with a manager on each stage.
            HireManagers();
            // Commas are removed so that a price such as "1,234" parses.
            int price = int.Parse(TextAt(diamondBtn + "/UnlockWithSuperCashNumText").Replace(",", ""));

            // With no diamonds, the tap opens the no-diamonds view instead of the confirm.
            Tap(diamondBtn);
            Assert.Equal("Get More", TextAt("IdleXNoDiamondsView/GoToShopBtn/ButtonText"));

            // Holding price + 5 and ending with 5 shows that exactly the shown price was taken.
            User.ChangeSuperCash(true, price + 5);
            Tap(diamondBtn);
            Assert.Contains(" " + price + " ", TextAt("IdleXUnlockConfirmView/CostText"));
            Tap("IdleXUnlockConfirmView/ConfirmBtn");
            Assert.Equal(5, Diamonds);
            Assert.Null(IdleXWindowManager.GetView("OtherPopupview/IdleXUnlockConfirmView"));
            EngineLoop.Run(3);
            Assert.Equal("Lv.1", TextAt(Floor(3) + "UpgradeButton/m_TxtUpgrade"));
        }

        [Fact]
        public void TheBarrierWaitShortensByVideoGoesOnAcrossARestartLessTheTimeAwayAndOpens()
        {
            OwnFloors(5);
            // The assertion expects the barrier's start to take all the cash held.
            User.ChangeCash(true, 5e5);
            Tap(Barrier + "Lock/ReadyUnlockBtn");
            Assert.Equal(0, Cash);
            // "20m" is 1200 seconds, the base for the ranges below.
            Assert.Equal("20m", TextAt(Barrier + "Unlocking/TimeCountDownText"));
            EngineLoop.Run(10);
            Tap(Barrier + "Unlocking/VideoBtn");
            EngineLoop.Run(1);
            int left = Workers.UnlockWaitTime;
            // Ten seconds, a 300-second video cut and one more second give 1200 - 10 - 300 = 890
            // as the upper bound and 889 as the lower.
            Assert.InRange(left, 1200 - 11 - 300, 1200 - 10 - 300);

            EngineLoop.Quit();
            // The offline start is moved 600 seconds back and saved, so the relaunch counts ten
            // minutes away.
            User.GetUserCommonData().GetCurrentBaseData().OfflineStartTime -= 600;
            User.Save();
            Restart();
            StartGame();
            // Up to 6 seconds are allowed for StartGame's 5-second run and the frames around it.
            Assert.InRange(Workers.UnlockWaitTime, left - 600 - 6, left - 600);

            EngineLoop.Run(left - 600);
            Assert.Null(TextAt(Barrier + "Unlocking/TimeCountDownText"));
            Tap(Barrier + "Unlocked/UnlockBtn");
            // Opening the barrier is expected to set the barrier count to 2.
            Assert.Equal(2, Workers.UnlockBarrierCount);
            User.ChangeCash(true, Price(6));
            Tap(Floor(6) + Buy);
            // After buying floor 6, the user has six floors.
            Assert.Equal(6, Workers.WorkerDataList.Count);
        }

        [Fact]
        public void TheBarrierAsksForCashAndDiamondsAndStaysOpenedByDiamondsAcrossARestart()
        {
            OwnFloors(5);
            // Floor 6 shows no cash price while the barrier is closed.
            Assert.Null(TextAt(Floor(6) + Buy + "/UnlockWithCashNumText"));
            Tap(Barrier + "Lock/ReadyUnlockBtn");
            Assert.Equal("No enough cash", TextAt(Barrier + "IdleXLabelTipsView(Clone)/Tips"));
            // Without cash the wait does not start and UnlockWaitTime reads -2.
            Assert.Equal(-2, Workers.UnlockWaitTime);

            User.ChangeCash(true, 1.6e7);
            Tap(Barrier + "Lock/ReadyUnlockBtn");
            // With 1.6e7 cash the wait starts; with no diamonds, the diamond button opens the
            // no-diamonds view.
            EngineLoop.Run(2);
            Tap(Barrier + "Unlocking/DiamondBtn");
            Assert.NotNull(IdleXWindowManager.GetView("StoreView/IdleXNoDiamondsView"));

            User.ChangeSuperCash(true, 1000);
            // The diamond price is read from the button, so the assertion below follows the shown
            // number.
            int price = int.Parse(TextAt(Barrier + "Unlocking/DiamondBtn/DiamondNumText"));
            Tap(Barrier + "Unlocking/DiamondBtn");
            Tap("IdleXUnlockConfirmView/ConfirmBtn");
            Assert.Equal(1000 - price, Diamonds);
            EngineLoop.Quit();
            // No Save call precedes this relaunch; the barrier opened with diamonds must still be
            // open.
            Restart();
            StartGame();
            Tap(Barrier + "Unlocked/UnlockBtn");
            Assert.Equal(2, Workers.UnlockBarrierCount);
        }

        [Fact]
        public void TheGoButtonsFollowTheScrollAndTheBoostTipShowsOnlyWhileABoostRuns()
        {
            OwnFloors(5);
            Assert.False(On("m_GoUpBtn"));
            Tap("m_GoDowmBtn");
            ScrollRect scroll = EngineLoop.Roots.Select(r => r.GetComponentInChildren<ScrollRect>()).First(c => c != null);
            // With five floors, the down button scrolls to 1 - 0.0345 × 5 = 0.8275, to four
            // decimal places.
            Assert.Equal(1 - 0.0345f * 5, scroll.verticalNormalizedPosition, 4);
            Assert.True(On("m_GoUpBtn"));
            Assert.False(On("m_GoDowmBtn"));
            Tap("m_GoUpBtn");
            Assert.Equal(1, scroll.verticalNormalizedPosition);
            Assert.False(On("m_GoUpBtn"));
            Assert.True(On("m_GoDowmBtn"));

            // With no boost running, the tip shows no boost text.
            Tap("IdleCash/m_BtnBoostTip");
            EngineLoop.Run(1);
            Assert.Null(TextAt("IdleCash/BoostTip/BoostText"));
            // A boost time of 3600 is set directly on the base data, with no screen involved.
            User.GetUserCommonData().GetCurrentBaseData().BoostTime = 3600;
            Tap("IdleCash/m_BtnBoostTip");
            EngineLoop.Run(1);
            Assert.Equal("2x boost", TextAt("IdleCash/BoostTip/BoostText"));
            CanvasGroup tip = EngineLoop.Roots.SelectMany(r => r.GetComponentsInChildren<CanvasGroup>()).First(c => c.name == "BoostTip");
            Assert.Equal(1, tip.alpha);
            // The tip is fully shown and then fades to zero alpha within three seconds.
            EngineLoop.Run(3);
            Assert.Equal(0, tip.alpha);
        }
    }
}
