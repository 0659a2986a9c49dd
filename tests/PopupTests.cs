/*
 * Drives the running game through its popups by tapping screen paths and stepping the engine loop,
 * then checks the saved user data and the texts on screen. The helpers at the top are shared by
 * all the tests: Floor builds a floor's view path, UnlockFloors buys floors from the current
 * count, MoveOfflineStartBack fakes time away, and Shown searches the text dump. The prestige,
 * offline, pause, settings, rate-us, exit, debug and map tests each call StartGame first, and some
 * quit and Restart to check what was saved. The last test checks the ad style helpers directly and
 * never starts the game.
 */
using EazyTools.SoundManager;
using GameUtil;
using GiftAdsShow;
using IdleXController;
using IdleXGameData;
using IdleXModel;
using IdleXRoot;
using IdleXView;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace IdleX.Tests
{
    /// <summary>
    /// Prestige, offline earnings, saving on pause, settings, rate us, exit, debug view, market switch.
    /// </summary>
    public class PopupTests : GameTest
    {
        /// <summary>
        /// Path of the first widget, which the settings test taps to open the settings view.
        /// </summary>
        private const string Widget = "m_WidgetContentTra/IdleXGameViewWidget(Clone)";
        /// <summary>
        /// The "#2" picks the second widget clone, whose button opens the prestige view.
        /// </summary>
        private const string PrestigeWidget = "m_WidgetContentTra/IdleXGameViewWidget(Clone)#2/ClickBtn";
        private const string Offline = "IdleXOfflineRewardView/";
        /// <summary>
        /// Prefix of the reward popup, which prestige, purchases and deliveries all reuse.
        /// </summary>
        private const string Reward = "IdleXBoughtOrUseView/";

        private static IdleXUserDataController Data => IdleXUserDataController.Instance;
        private static IdleXUserCommonDataModel Common => Data.GetUserCommonData();
        private static double PlayerCash => Common.GetCurrentCash();

        /// <summary>
        /// Index 0 gives "Floors/IdleXWorkerView(Clone)/", and index 2 gives
        /// "Floors/IdleXWorkerView(Clone)#3/", so clones after the first carry a 1-based "#n"
        /// suffix.
        /// </summary>
        private static string Floor(int index) => "Floors/IdleXWorkerView(Clone)" + (index == 0 ? "" : "#" + (index + 1)) + "/";

        private static void UnlockFloors(int count)
        {
            // The loop starts at the number of floors already owned, so UnlockFloors(4) after
            // UnlockFloors(3) buys only the fourth floor, and a count at or below the owned number
            // does nothing.
            for (int i = Data.GetUserData().WorkerDataModle.WorkerDataList.Count; i < count; i++)
            {
                Tap(Floor(i) + "LockView/UnlockBtns/UnlockWithCashBtn");
                // Gives the unlock three seconds of loop time to finish before the next floor's
                // button is tapped.
                EngineLoop.Run(3);
                if (i == 0)
                {
                    // The next floors show once the first reaches level 10.
                    Data.WorkerUpgrade(1, 9);
                    // One step lets the screen show the floors that the upgrade has just opened.
                    EngineLoop.Step();
                }
            }
        }

        /// <summary>
        /// Shifts both the common offline start time and the current market's own copy, so they
        /// stay equal, then saves; the game then finds about that many seconds spent away.
        /// </summary>
        private static void MoveOfflineStartBack(long seconds)
        {
            Common.OfflineStartTime -= seconds;
            Common.GetCurrentBaseData().OfflineStartTime -= seconds;
            Data.Save();
        }

        /// <summary>
        /// The slashes on both sides make the view name match only as a whole path segment that has
        /// children.
        /// </summary>
        private static bool Shown(string view) => TextScreen.Dump().Contains("/" + view + "/");

        [Fact]
        public void PrestigeFromTheWidgetRestartsTheMarketWithTheNextFactor()
        {
            // Starts with 1.2M cash: the 1M price is paid and 0.2M is left over.
            StartGame();
            Data.ChangeCash(true, 1.2e6);
            UnlockFloors(5);
            // Managers whose skills still run when the play screen goes.
            HireManagers();
            var managers = Data.GetUserData().ManagerDataModel;
            // The worker manager of the first floor, the elevator manager and the customer
            // manager; the three taps below start their skills.
            IdleXManagerData[] running = { managers.AssignWorkerManagerDataList[0], managers.AssignElevatorManagerData, managers.AssignCustomerManagerData };
            Tap(Floor(0) + "SkillButton/SkillBtn");
            Tap("ElevatorSkillButton/ElevatorSkillBtn");
            Tap("CustomerSkillButton/CustomerSkillBtn");
            double cash = PlayerCash;

            Tap(PrestigeWidget);
            // Before the first prestige the price is 1M and the next income factor is 2x.
            Assert.Equal("1M", TextAt("IdleXPrestigeView/m_PriceText"));
            Assert.Equal("2x", TextAt("IdleXPrestigeView/m_NextIncomeText"));
            Tap("IdleXPrestigeView/m_PrestigeBtn");
            EngineLoop.Run(1);

            Assert.Equal(1, Common.GetCurrentBaseData().PrestigeLevel);
            Assert.Equal(2, Common.GetCurrentBaseData().Factor);
            Assert.Equal(50, Common.SuperCash);
            // Exactly the 1M price leaves the cash; nothing else is added or taken.
            Assert.Equal(cash - 1e6, PlayerCash);
            Assert.Empty(Data.GetUserData().WorkerDataModle.WorkerDataList);
            // The views that went with the old screen no longer hear those skills.
            var skillChange = typeof(IdleXManagerData).GetField("OnSkillEffectChange", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            Assert.All(running, m => Assert.Null(skillChange.GetValue(m)));
            // A visible unlock price on floor 0 shows that the market starts over with every floor
            // locked.
            Assert.NotNull(TextAt(Floor(0) + "LockView/UnlockBtns/UnlockWithCashBtn/UnlockWithCashNumText"));
            Assert.Equal("Market Prestige Successful!", TextAt(Reward + "m_TitleText"));
            Assert.Equal("2x", TextAt(Reward + "Prestige/PrestigeIncome"));
            Assert.Equal("50", TextAt(Reward + "Prestige/PrestigeDiamond"));
            Tap(Reward + "m_ClaimBtn");
            EngineLoop.Run(1);
            Assert.False(Shown("IdleXBoughtOrUseView"));
        }

        [Fact]
        public void PrestigeWaitsForTheCashAndRefusesWithoutItOrPastTheLastLevel()
        {
            StartGame();
            Data.ChangeCash(true, 2e5);
            UnlockFloors(5);
            // With only 2e5 cash the prestige widget has no text, even though five floors are
            // owned.
            Assert.Null(TextAt(PrestigeWidget.Replace("ClickBtn", "m_Text")));

            Data.ChangeCash(true, 1e6);
            Tap(PrestigeWidget);
            // The cash is taken away after the view opens, which tests the refusal inside the view
            // and not the widget's own check.
            Data.ChangeCash(false, 1e6);
            // The text dump marks a disabled button as "[button, not interactable]".
            Assert.Contains("IdleXPrestigeView/m_PrestigeBtn [button, not interactable]", TextScreen.Dump());
            Tap("IdleXPrestigeView/m_PrestigeBtn");
            // The tap still reaches the button: the view answers with a tip, and the prestige
            // level stays at 0.
            Assert.Equal("No enough cash", TextAt("IdleXPrestigeView/IdleXLabelTipsView(Clone)/Tips"));
            Assert.Equal(0, Common.GetCurrentBaseData().PrestigeLevel);
            Tap("IdleXPrestigeView/m_BackBtn");
            Assert.False(Shown("IdleXPrestigeView"));

            // The last level: the market's idle income is reset, the widget stays, floors are
            // bought as before and the widget says no more levels are coming.
            Common.GetCurrentBaseData().PrestigeLevel = 4;
            HireManagers();
            Data.ChangeCash(true, 1e15);
            // The idle cash readout is on screen before the last prestige, so its removal below is
            // caused by the prestige.
            Assert.NotNull(TextAt("IdleCash/IdleCashBg/IdleCashText"));
            Tap(PrestigeWidget);
            Tap("IdleXPrestigeView/m_PrestigeBtn");
            EngineLoop.Run(1);
            Assert.Equal(5, Common.GetCurrentBaseData().PrestigeLevel);
            // Prestige from level 4 to 5 sets the market's idle cash to 0, and the readout
            // disappears with it.
            Assert.Equal(0, Common.GetCurrentBaseData().IdleCash);
            Assert.Null(TextAt("IdleCash/IdleCashBg/IdleCashText"));
            Tap(Reward + "m_ClaimBtn");
            UnlockFloors(5);
            Assert.Equal(5, Data.GetUserData().WorkerDataModle.WorkerDataList.Count);
            Tap(PrestigeWidget);
            // Past the last level the widget opens no prestige view and shows a tip instead.
            Assert.False(Shown("IdleXPrestigeView"));
            Assert.Equal("More prestige levels coming soon.", TextAt("IdleXLabelTipsView(Clone)/Tips"));
        }

        [Fact]
        public void ReturnAfterAPauseShowsTheOfflineIncomeAndCollectAddsIt()
        {
            StartGame();
            UnlockFloors(1);
            HireManagers();
            // Pausing first and moving the start time while paused means the resume sees 600
            // seconds away.
            EngineLoop.Pause();
            MoveOfflineStartBack(600);
            EngineLoop.Resume();
            EngineLoop.Step();

            long away = Common.GetCurrentBaseData().OfflineTime;
            // The extra 0 to 5 seconds allow for loop time that passes around the pause and the
            // resume.
            Assert.InRange(away, 600, 605);
            // Offline income is the idle cash rate times the seconds away, so 600 seconds at a
            // rate r gives 600r.
            double income = Common.GetCurrentBaseData().IdleCash * away;
            Assert.Equal(income.MinifyFormat(), TextAt(Offline + "m_OfflineIncome"));
            // The video button offers twice the plain income.
            Assert.Equal((income * 2).MinifyFormat(), TextAt(Offline + "m_OfflineVideoIncome"));
            double cash = PlayerCash;
            // Back collects the plain income without the doubling, and the offline time is reset
            // to 0.
            Tap(Offline + "m_BackBtn");
            Assert.Equal(cash + income, PlayerCash);
            Assert.Equal(0, Common.GetCurrentBaseData().OfflineTime);
            EngineLoop.Step();
            Assert.False(Shown("IdleXOfflineRewardView"));
        }

        [Fact]
        public void OfflineIncomeAtLaunchDoubledByAVideoLetsTheQueuedDeliveryShow()
        {
            StartGame();
            UnlockFloors(1);
            HireManagers();
            EngineLoop.Quit();
            long now = TimeUtils.GetCurrentUTSeconds();
            // The delivery began a day ago and runs five more days at 20 a day, and the last login
            // was two days ago, so the next launch owes a delivery.
            Common.StoreIapModel.StoreDeliveries["pack"] = new IdleXStoreDelivery
            {
                DeliveryStartTime = now - 86400, DeliveryEndTime = now + 5 * 86400, RewardEachDay = 20, DeliveryName = "Week Pack"
            };
            Common.LastLogInTime = now - 2 * 86400;
            MoveOfflineStartBack(600);

            // The restart goes through the launch path, which shows the offline view first and
            // queues the delivery behind it.
            Restart();
            StartGame();
            double cash = PlayerCash;
            double income = Common.GetCurrentBaseData().IdleCash * Common.GetCurrentBaseData().OfflineTime;
            Assert.True(income > 0);
            // Claiming by video doubles the income; once the offline view closes, the queued
            // delivery shows under its name.
            Tap(Offline + "m_BtnVideoReward");
            EngineLoop.Step();

            Assert.False(Shown("IdleXOfflineRewardView"));
            Assert.Equal("Week Pack", TextAt(Reward + "m_TitleText"));
            Assert.Equal(cash + income * 2, PlayerCash);
        }

        [Fact]
        public void PauseSavesButAPauseForAVideoOrAPurchaseEarnsNoOfflineTime()
        {
            StartGame();
            UnlockFloors(1);
            HireManagers();
            // A plain pause and resume happen before the shift, so the 600 seconds are counted
            // only by the later launch.
            EngineLoop.Pause();
            EngineLoop.Resume();
            MoveOfflineStartBack(600);
            // Records the stamp so that the later pauses can be checked not to move it.
            long stamp = Common.OfflineStartTime;

            IdleXAdsShowController.Instance.ShowVideo("Boost", (rewarded, played) => { });
            EngineLoop.Pause();
            EngineLoop.Resume();
            // Thirty seconds pass during the video pause and no offline view appears.
            EngineLoop.Run(30);
            Assert.False(Shown("IdleXOfflineRewardView"));
            IdleXPurchaseManager.Instance.Purchase(IdleXPurchaseManager.Instance.IapConfig.iap_list[0], null, "");
            EngineLoop.Pause();
            // A pause during a purchase leaves the offline start time as it was before.
            Assert.Equal(stamp, Common.OfflineStartTime);
            double cash = PlayerCash;

            Restart();
            StartGame();
            // The cash and the bought floor match what was there before the restart, so the pauses
            // saved the game.
            Assert.Equal(cash, PlayerCash);
            Assert.Null(TextAt(Floor(0) + "LockView/UnlockBtns/UnlockWithCashBtn/UnlockWithCashNumText"));
            // The 600-second shift kept from before still counts as time away at the new launch.
            Assert.True(Shown("IdleXOfflineRewardView"));
        }

        [Fact]
        public void SettingsSwitchMusicAndSoundAndKeepThemAcrossARestart()
        {
            StartGame();
            Tap(Widget + "/ClickBtn");
            Tap("IdleXSettingView/m_MusicToggle");
            Tap("IdleXSettingView/m_SoundToggle");
            // Turning music off stops every music clip; turning sound off sets the global mute.
            Assert.DoesNotContain(SoundManager.Playing, audio => audio.isMusic);
            Assert.True(SoundManager.SoundsMuted);
            // Quitting saves the settings for the restart below.
            EngineLoop.Quit();

            Restart();
            StartGame();
            Assert.DoesNotContain(SoundManager.Playing, audio => audio.isMusic);
            Assert.True(SoundManager.SoundsMuted);
            Tap(Widget + "/ClickBtn");
            // The toggles load in their saved off state.
            Assert.Contains("IdleXSettingView/m_MusicToggle [toggle off]", TextScreen.Dump());
            Assert.Contains("IdleXSettingView/m_SoundToggle [toggle off]", TextScreen.Dump());
            Tap("IdleXSettingView/m_MusicToggle");
            Tap("IdleXSettingView/m_SoundToggle");
            // Turning music back on needs an audible music clip, not only a playing one.
            Assert.Contains(SoundManager.Playing, audio => audio.isMusic && audio.Audible);
            Assert.False(SoundManager.SoundsMuted);
        }

        [Fact]
        public void RateUsShowsOnceAfterTheFourthFloorAndRateOpensTheStorePage()
        {
            StartGame();
            Data.ChangeCash(true, 1e5);
            // After three floors the rate-us view is not shown; the fourth floor, bought by the
            // next call, brings it.
            UnlockFloors(3);
            Assert.False(Shown("IdleXRateUsView"));
            UnlockFloors(4);
            Tap("IdleXRateUsView/m_RateBtn");
            // Rate opens the app's store page, built from Application.identifier.
            Assert.Equal(new[] { "market://details?id=" + Application.identifier }, Application.OpenedUrls);
            EngineLoop.Step();
            Assert.False(Shown("IdleXRateUsView"));

            IdleXGameWindowController.Instance.ChangeToOtherMap(2);
            EngineLoop.Run(3);
            Data.ChangeCash(true, 1e5);
            // Four floors in the second market bring no rate-us view, because it shows only once.
            UnlockFloors(4);
            Assert.False(Shown("IdleXRateUsView"));

            // The view is opened directly here so that its cancel button can be tested.
            IdleXWindowManager.ShowPopupView("OtherPopupview/IdleXRateUsView");
            EngineLoop.Step();
            Tap("IdleXRateUsView/m_CancelBtn");
            EngineLoop.Step();
            Assert.False(Shown("IdleXRateUsView"));
            // Cancel opens no page, so the one URL from the rate button is still the only one.
            Assert.Single(Application.OpenedUrls);
        }

        [Fact]
        public void BackKeyAsksBeforeExitingAndCancelCloses()
        {
            StartGame();
            // Each press is followed by 0.1 seconds of loop so that the key is handled before the
            // next action.
            Input.PressKey(KeyCode.Escape);
            EngineLoop.Run(0.1f);
            // A second press leaves one exit view, which Cancel closes.
            Input.PressKey(KeyCode.Escape);
            EngineLoop.Run(0.1f);
            Tap("IdleXComfirExitGameView/m_CancelBtn");
            EngineLoop.Step();
            Assert.False(Shown("IdleXComfirExitGameView"));
            // Cancel closes the exit view without asking the application to quit.
            Assert.False(Application.QuitRequested);

            Input.PressKey(KeyCode.Escape);
            EngineLoop.Run(0.1f);
            // A third press opens the exit view again, and exit asks the application to quit.
            Tap("IdleXComfirExitGameView/m_ExitGameBtn");
            Assert.True(Application.QuitRequested);
        }

        [Fact]
        public void DebugViewAddsCashAndDiamondsAndCloses()
        {
            StartGame();
            IdleXWindowManager.ShowPopupView("DebugView/IdleXDebugView");
            Tap("IdleXDebugView/m_BtnAddCash");
            Tap("IdleXDebugView/m_BtnAddSuperCash");
            // A new game starts with 10 cash, so the cash button adds 1e200 on top of it.
            Assert.Equal(10 + 1e200, PlayerCash);
            Assert.Equal(10000, Common.SuperCash);
            Tap("IdleXDebugView/m_BtnClose");
            Assert.False(Shown("IdleXDebugView"));
        }

        [Fact]
        public void ChangeToOtherMapSavesTheMarketLeftAndLoadsTheOther()
        {
            StartGame();
            UnlockFloors(1);
            // Switching maps takes three seconds of loop time before the new market is ready.
            IdleXGameWindowController.Instance.ChangeToOtherMap(2);
            EngineLoop.Run(3);
            Assert.Equal(2, Common.CurrentIndex);
            // After the switch, BaseDataList[1] holds an offline start time above zero.
            Assert.True(Common.BaseDataList[1].OfflineStartTime > 0);
            // The first floor of the new market is locked again.
            Assert.NotNull(TextAt(Floor(0) + "LockView/UnlockBtns/UnlockWithCashBtn/UnlockWithCashNumText"));
            // This market's difficulty is 1.5: the first floor's levels ramp up to it by Lv10.
            Data.ChangeCash(true, 1000);
            Tap(Floor(0) + "LockView/UnlockBtns/UnlockWithCashBtn");
            EngineLoop.Run(3);
            // Eight levels bought through the data controller, followed by Up1 in the upgrade
            // view, bring the view to the cost of the tenth level.
            Data.WorkerUpgrade(1, 8);
            Tap(Floor(0) + "UpgradeButton/m_BtnUpgrade");
            Tap("IdleXWorkerUpgradeView/Up1");
            // Index 9 is the tenth level in the first floor's level table; the view shows that
            // cost times 1.5.
            double lv10 = IdleXGameDataController.Instance.GetGameData().WorkerDataList[0][9].UpgradeCost;
            Assert.Equal(NumberUnit.MinifyFormat(lv10 * 1.5), TextAt("IdleXWorkerUpgradeView/UpgradeBtn/Cost"));
            Tap("IdleXWorkerUpgradeView/BackBtn");

            IdleXGameWindowController.Instance.ChangeToOtherMap(1);
            EngineLoop.Run(3);
            Assert.Equal(1, Common.CurrentIndex);
            // Coming back to market 1 restores its single bought floor.
            Assert.Single(Data.GetUserData().WorkerDataModle.WorkerDataList);
            Assert.Null(TextAt(Floor(0) + "LockView/UnlockBtns/UnlockWithCashBtn/UnlockWithCashNumText"));

            // The play screen built anew still offers prestige once five floors and the cash are there.
            Data.ChangeCash(true, 2e6);
            UnlockFloors(5);
            Data.ChangeCash(true, 1e7);
            Tap(PrestigeWidget);
            Assert.True(Shown("IdleXPrestigeView"));
        }

        [Fact]
        public void AdStyleChecksAcceptTheListedStylesOnly()
        {
            // The checks match exact names: case matters, a card name fails the big-win check and
            // the reverse, and null fails both.
            Assert.True(GiftNativeAdStyle.isCardAdStyleValid("card_woody"));
            Assert.True(GiftNativeAdStyle.isBigWinStyleValid("big_win_cat"));
            Assert.False(GiftNativeAdStyle.isCardAdStyleValid("big_win_cat"));
            Assert.False(GiftNativeAdStyle.isBigWinStyleValid("card"));
            Assert.False(GiftNativeAdStyle.isCardAdStyleValid("Card"));
            Assert.False(GiftNativeAdStyle.isCardAdStyleValid(null));
            Assert.False(GiftNativeAdStyle.isBigWinStyleValid(null));
        }
    }
}
