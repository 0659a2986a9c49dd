/*
 * Tests the game's ties to its outside services, each mocked through a test switch or a recorded
 * list: video ads through GiftVideoAdsHelper, purchases through GiftIAPManager, the daily delivery
 * across restarts, behaviour events sent through XiEventServer, attribution kept by
 * AppsFlyerDataManager, and music muting through SoundManager. StartWithTabs marks two guide steps
 * as done and relaunches, so the store and boost tabs are built at launch. SellOneRound runs one
 * full cycle of production, the elevator and the market on floor 1, so that cash earned can be
 * compared with goods produced. VideoObservers reads the ad library's private observer list to
 * check that the game leaves no waiting callback behind.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using EazyTools.SoundManager;
using GiftClient;
using GiftUnityIAP;
using GiftVideoAds;
using IdleXController;
using IdleXGameData;
using IdleXModel;
using IdleXRoot;
using UnityEngine;
using UnityEngine.EventSystems;
using XiEventSystem;
using Xunit;

namespace IdleX.Tests
{
    /// <summary>
    /// The outside services joined to the game: video ads, purchases, the day and its delivery,
    /// analytics and sound.
    /// </summary>
    public class ServicesTests : GameTest
    {
        private const string FirstFloor = "Floors/IdleXWorkerView(Clone)/";
        private const string DiamondPack = "Diamonds/IdleXStoreIapItem(Clone)/m_BuyBtn";

        private static IdleXUserCommonDataModel Common => IdleXUserDataController.Instance.GetUserCommonData();

        /// <summary>A game where the 2nd and 3rd businesses were bought: the store and boost tabs show.</summary>
        private void StartWithTabs()
        {
            StartGame();
            // The guide states are set before a quit and restart, because the tabs are built when
            // the game starts.
            Common.GuideOnceDataModel.SetGuidState(IDLEX_GUIDE_ONCE_KEY.IDLEX_GUIDE_ONCE_KEY_FIRST_WORKER_UNLOCK_TO_TWO, GuideState.Complete);
            Common.GuideOnceDataModel.SetGuidState(IDLEX_GUIDE_ONCE_KEY.IDLEX_GUIDE_ONCE_KEY_FIRST_WORKER_UNLOCK_TO_THREE, GuideState.Complete);
            EngineLoop.Quit();
            Restart();
            StartGame();
        }

        /// <summary>The video-status observers that this game's ad controller left with the ads library.</summary>
        private static List<Action<string, bool>> VideoObservers() =>
            ((List<Action<string, bool>>)typeof(GiftVideoAdsHelper)
                .GetField("mStatusObservers", BindingFlags.NonPublic | BindingFlags.Instance)
                .GetValue(GiftVideoAdsHelper.Instance)).Where(o => o.Target == IdleXAdsShowController.Instance).ToList();

        /// <summary>Floor 1 bought and one round of goods up to the market; returns what was produced.</summary>
        private static double SellOneRound()
        {
            // A new game has 10 cash, which the unlock uses up, so the cash afterwards comes only
            // from the sale.
            Tap(FirstFloor + "LockView/UnlockBtns/UnlockWithCashBtn");
            EngineLoop.Run(3);
            Tap(FirstFloor + "m_WorkingBtn");
            EngineLoop.Run(20);
            // The amount is read from the floor's storage before the elevator empties it.
            double produced = double.Parse(TextAt(FirstFloor + "GoodsStoragePlace/Counter/AmountText"));
            Tap("ElevatorShaft/m_WorkingBtn");
            EngineLoop.Run(30);
            Tap("Market/m_WorkingBtn");
            EngineLoop.Run(30);
            return produced;
        }

        [Fact]
        public void ABoostByVideoDoublesTheTillCashForItsTimeWithTheMusicMutedWhileItPlays()
        {
            StartWithTabs();
            Tap("BoostTog");
            // TextScreen.Tap returns true when the button could be tapped.
            Assert.True(TextScreen.Tap("IdleXBoostView/WatchBtn"));
            // Music is muted while the video plays and comes back after one loop step.
            Assert.True(SoundManager.MusicMuted);
            EngineLoop.Step();
            Assert.False(SoundManager.MusicMuted);
            Assert.Equal("Add 4h!", TextAt("IdleXBoostView/WatchBtn/WatchText"));
            Assert.Equal("4h", TextAt("Bottom/m_CountDownText"));

            double produced = SellOneRound();
            // Cash starts at 0 after the unlock, so the double boost makes the sale exactly twice
            // the goods produced.
            Assert.Equal(2 * produced, Common.GetCurrentCash());
            // The round runs 3 + 20 + 30 + 30 = 83 seconds, so the boost has 14400 - 83 = 14317
            // seconds left.
            Assert.Equal(4 * 3600 - 83, Common.GetCurrentBaseData().BoostTime);
            // 14317 seconds is 3 hours, 58 minutes and 37 seconds.
            Assert.Equal("3h 58m 37s", TextAt("Bottom/m_CountDownText"));
        }

        [Fact]
        public void WithNoVideoReadyThePlayerSeesNoVideoAvailableAndGetsNothing()
        {
            StartWithTabs();
            GiftVideoAdsHelper.TestNoVideoReady = true;
            Tap("BoostTog");
            Tap("IdleXBoostView/WatchBtn");
            // While the game waits for a video it shows the loading view.
            Assert.NotNull(IdleXView.IdleXWindowManager.GetView("MessageView/IdleXGameLoadingView"));
            // The network reports "not ready" while the player waits: still one wait, one observer.
            foreach (var observer in VideoObservers().ToArray())
            {
                observer("global", false);
            }
            // A "not ready" report during the wait leaves exactly one observer in place.
            Assert.Single(VideoObservers());

            // After five seconds the wait ends: the observer is removed, the tip shows, the
            // loading view closes, and no boost is given.
            EngineLoop.Run(5);
            Assert.Empty(VideoObservers());
            Assert.Equal("No video available.", TextAt("IdleXBoostView/IdleXLabelTipsView(Clone)/Tips"));
            Assert.Null(IdleXView.IdleXWindowManager.GetView("MessageView/IdleXGameLoadingView"));
            Assert.Equal(0, Common.GetCurrentBaseData().BoostTime);
            Assert.Equal("Watch", TextAt("IdleXBoostView/WatchBtn/WatchText"));
        }

        [Fact]
        public void ADiamondPackIsRefusedWhileTheStoreAnswersUnpaidAndGrantsItsDiamondsOnceItPays()
        {
            StartWithTabs();
            Tap("StoreTog");
            Tap(DiamondPack);
            EngineLoop.Step();
            // An unpaid answer from the store grants no diamonds and no reward popup.
            Assert.Equal(0, Common.SuperCash);
            Assert.Null(TextAt("IdleXBoughtOrUseView/m_DescriptionText"));

            GiftIAPManager.TestPays = true;
            Tap(DiamondPack);
            Assert.Equal(80, Common.SuperCash);
            Assert.Equal("80", TextAt("IdleXMainView/SuperCash/m_TxtCurrentCash"));
            Assert.Equal("Get 80 Diamonds", TextAt("IdleXBoughtOrUseView/m_DescriptionText"));
            // The first paid purchase also brings the first-purchase bonus boost, once, shown when
            // the reward is claimed.
            EngineLoop.Step();
            // Claiming the first reward reveals the bonus popup that was queued behind it.
            Tap("IdleXBoughtOrUseView/m_ClaimBtn");
            Assert.Equal("Get X5", TextAt("IdleXBoughtOrUseView/m_DescriptionText"));
            Sprite bonus = IdleXView.IdleXWindowManager.GetView("StoreView/IdleXBoughtOrUseView").transform.Find("m_IconImg").GetComponent<UnityEngine.UI.Image>().sprite;
            // The bonus icon is the same sprite object the props controller gives for an X5 boost
            // of 3600 seconds.
            Assert.Same(IdleXPropsSystemController.Instance.GetStorePropIcon(TypeOfProp.X5, 3600), bonus);
            Tap(DiamondPack);
            Assert.Equal(160, Common.SuperCash);
            // After the second purchase there is still only one X5 boost, so the bonus is given
            // once.
            Assert.Equal(1, Common.UserPropModel.AllNoUsedProps[TypeOfProp.X5][3600]);
        }

        [Fact]
        public void TheDailyDeliveryPaysOnceOnANewDayAndNotAgainThatDay()
        {
            StartGame();
            var delivery = IdleXPurchaseManager.Instance.ShopConfig.GetCategory(StoreCategoryType.DailyDelivery).offers[0];
            // Adds the first daily delivery offer as if it had been bought, under the product id
            // "idlex_delivery_1".
            IdleXPurchaseManager.Instance.AddStoreItem(delivery.items[0], "idlex_delivery_1", delivery.title);
            EngineLoop.Quit();
            Restart();
            StartGame();
            // A restart on the same day pays nothing.
            Assert.Null(TextAt("IdleXBoughtOrUseView/m_DescriptionText"));

            // The last login is moved back one day and saved, so the next launch counts a new day.
            Common.LastLogInTime -= 86400;
            IdleXUserDataController.Instance.Save();
            Restart();
            StartGame();
            Assert.Equal("Get 50 Super Cash", TextAt("IdleXBoughtOrUseView/m_DescriptionText"));
            Assert.Equal(50, Common.SuperCash);
            Tap("IdleXBoughtOrUseView/m_ClaimBtn");
            // Claiming closes the popup.
            Assert.Null(TextAt("IdleXBoughtOrUseView/m_DescriptionText"));
            EngineLoop.Quit();

            Restart();
            StartGame();
            // A third launch on the same day shows no popup and leaves the 50 unchanged.
            Assert.Null(TextAt("IdleXBoughtOrUseView/m_DescriptionText"));
            Assert.Equal(50, Common.SuperCash);
        }

        [Fact]
        public void AHireSendsABehaviourEventWithTheManagerTypeAndCost()
        {
            StartGame();
            // The guide state is set and the cash is given before a quit and restart, so the
            // manager button is ready at launch.
            IdleXUserDataController.Instance.GetUserData().GuideDataModel.SetGuidState("IDLEX_GUIDE_KEY_FIRST_WORKER_LEVELUP_TO_FIVE", GuideState.Complete);
            IdleXUserDataController.Instance.ChangeCash(true, 1000000);
            EngineLoop.Quit();
            Restart();
            StartGame();
            // The record of sent events is cleared so that only the hire's event is found.
            XiEventServer.Sent.Clear();
            Tap("CustomerManagerBtn");
            string cost = TextAt("IdleXManagerView/HireBtn/CostText");
            Tap("IdleXManagerView/HireBtn");

            // Single fails if the hire sent no hire_manager event or sent more than one.
            string sent = XiEventServer.Sent.Single(s => s.Contains("\"event_name\":\"hire_manager\""));
            Assert.StartsWith("POST /behavior-event [", sent);
            Assert.Contains("\"type_manager\":\"Customer\"", sent);
            // The trailing comma makes the cost match as a whole field value, not as the start of
            // a longer number.
            Assert.Contains("\"cost_hire\":" + cost + ",", sent);
        }

        [Fact]
        public void AttributionHandedToAppsFlyerDataManagerIsKeptAcrossARestart()
        {
            int changed = 0;
            AppsFlyerDataManager.Instance.CategoryChangedCallBack += () => changed++;
            // The same conversion data arrives twice, and the change callback runs once.
            AppsFlyerDataManager.Instance.onConversionDataReceived("{\"af_status\":\"Non-organic\",\"media_source\":\"fb_ads\",\"campaign_id\":\"c7\"}");
            AppsFlyerDataManager.Instance.onConversionDataReceived("{\"af_status\":\"Non-organic\",\"media_source\":\"fb_ads\",\"campaign_id\":\"c7\"}");
            Assert.Equal(1, changed);

            // The values are read again after Restart, so the check depends on data kept across
            // the restart.
            Restart();
            Assert.Equal("Non-organic", AppsFlyerDataManager.Instance.UserCategory);
            Assert.Equal("fb_ads", AppsFlyerDataManager.Instance.MediaSource);
            Assert.Equal("c7", AppsFlyerDataManager.Instance.CampaignID);
            Assert.Equal("", AppsFlyerDataManager.Instance.AFChannel);
        }
    }
}
