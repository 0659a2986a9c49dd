/*
 * Tests the store and props screens by tapping through them: instant cash bought with diamonds,
 * boost props bought and used now or kept, paid offers and deliveries, a kept prop used from the
 * props view, the tab hints, and the shortcuts into these screens. StartWithStore sets the guide
 * flags and relaunches so that these screens are built at launch, with the store and props guides
 * set to whatever a test asks for. Hints reads the first-click hint keys from every root so that
 * the tab hints can be compared. Paid items are tested first with the store answering unpaid and
 * then with GiftIAPManager.TestPays set.
 */
using System.Linq;
using GiftUnityIAP;
using IdleXGameData;
using IdleXModel;
using IdleXView;
using UnityEngine;
using Xunit;

namespace IdleX.Tests
{
    /// <summary>
    /// The store and the props from their screens: instant cash, boost props, offers and
    /// deliveries, using a kept prop, and the shortcuts into them.
    /// </summary>
    public class StoreTests : GameTest
    {
        private const string Popup = "IdleXBoughtOrUseView/m_DescriptionText";
        private const string TopBar = "Top/PropItemContent/PropMulText";

        private static IdleXUserCommonDataModel Common => IdleXUserDataController.Instance.GetUserCommonData();

        /// <summary>A game where the 2nd business was bought (store, props and shortcuts open); the store and props guides as given.</summary>
        private void StartWithStore(GuideState storeGuide = GuideState.Complete, GuideState propGuide = GuideState.NotStart)
        {
            StartGame();
            Common.GuideOnceDataModel.SetGuidState(IDLEX_GUIDE_ONCE_KEY.IDLEX_GUIDE_ONCE_KEY_FIRST_WORKER_UNLOCK_TO_TWO, GuideState.Complete);
            Common.GuideOnceDataModel.SetGuidState(IDLEX_GUIDE_ONCE_KEY.IDLEX_GUIDE_ONCE_KEY_FIRST_CLICK_STORE, storeGuide);
            Common.GuideOnceDataModel.SetGuidState(IDLEX_GUIDE_ONCE_KEY.IDLEX_GUIDE_ONCE_KEY_FIRST_CLICK_PROP, propGuide);
            EngineLoop.Quit();
            Restart();
            StartGame();
        }

        /// <summary>The keys of the hints on the bottom tabs.</summary>
        private static string[] Hints() => EngineLoop.Roots.SelectMany(r => r.GetComponentsInChildren<IdleXGuideIcon>())
            .Select(i => i.GuideItemKey.Replace("IDLEX_GUIDE_ONCE_KEY_", "")).Where(k => k.StartsWith("FIRST_CLICK_")).OrderBy(k => k).ToArray();

        [Fact]
        public void InstantCashIsBoughtForDiamondsAndTooFewDiamondsLeadToTheDiamonds()
        {
            StartWithStore();
            Tap("StoreTog");
            // With no diamonds, buying opens the no-diamonds view instead of the confirmation.
            Tap("Cash/IdleXStoreCashItem(Clone)/m_BuyBtn");
            Assert.Equal("Get More", TextAt("IdleXNoDiamondsView/GoToShopBtn/ButtonText"));
            Tap("IdleXNoDiamondsView/GoToShopBtn");
            Assert.Null(TextAt("IdleXNoDiamondsView/GoToShopBtn/ButtonText"));
            Assert.NotNull(IdleXWindowManager.GetView("StoreView/IdleXStoreView"));

            // Thirty diamonds are exactly the price, so the purchase leaves 0.
            IdleXUserDataController.Instance.ChangeSuperCash(true, 30);
            Tap("Cash/IdleXStoreCashItem(Clone)/m_BuyBtn");
            Assert.Equal("30", TextAt("IdleXConfirmPurchaseView/m_PriceText"));
            Tap("IdleXConfirmPurchaseView/m_PurchaseBtn");
            Assert.Equal(0, Common.SuperCash);
            Assert.Equal("You Bought", TextAt("IdleXBoughtOrUseView/m_TitleText"));
            Assert.StartsWith("Get ", TextAt(Popup));
            Tap("IdleXBoughtOrUseView/m_ClaimBtn");
            Assert.Null(TextAt(Popup));
        }

        [Fact]
        public void TheFirstBoostPropIsFreeDuringItsGuideThenBoostsCostDiamondsAndAreUsedNowOrKept()
        {
            StartWithStore(GuideState.Guiding);
            Tap("StoreTog");
            // While the store guide is running, the first boost costs 0.
            Assert.Equal("0", TextAt("Boosts/IdleXStoreIncomeItem(Clone)/m_PriceText"));
            Tap("Boosts/IdleXStoreIncomeItem(Clone)/m_BuyBtn");
            Assert.Equal("Get 2x income boost \\nfor 1h", TextAt(Popup));
            Tap("IdleXBoughtOrUseView/m_ClaimBtn");
            Assert.Equal("Boost has been placed in your inventory.", TextAt("IdleXStoreView/IdleXLabelTipsView(Clone)/Tips"));
            // After the free one, the price goes back to 20 diamonds.
            Assert.Equal("20", TextAt("Boosts/IdleXStoreIncomeItem(Clone)/m_PriceText"));
            Assert.Equal(1, Common.UserPropModel.AllNoUsedProps[TypeOfProp.X2][3600]);

            IdleXUserDataController.Instance.ChangeSuperCash(true, 100);
            Tap("Boosts/IdleXStoreIncomeItem(Clone)#2/m_BuyBtn");
            Tap("IdleXConfirmPurchaseView/m_PurchaseBtn");
            // The second boost costs 80 of the 100 diamonds, leaving 20.
            Assert.Equal(20, Common.SuperCash);
            Tap("IdleXBoughtOrUseView/m_ClaimBtn");
            Assert.Equal("Use your 3x income boost \\nfor 4h now?", TextAt("IdleXStoreUsePropView/m_DescriptionText"));
            Tap("IdleXStoreUsePropView/m_UseBtn");
            // Using the boost now gives 14400 seconds, 4 hours, of X3 and leaves no kept X3.
            Assert.Equal(14400, Common.UserPropModel.UsingProps[TypeOfProp.X3]);
            Assert.False(Common.UserPropModel.AllNoUsedProps.ContainsKey(TypeOfProp.X3));
            Assert.Equal(" X3", TextAt(TopBar));
        }

        [Fact]
        public void OffersAndDeliveriesAreRefusedUnpaidAndGrantEachItemOnceTheStorePays()
        {
            StartWithStore();
            Tap("StoreTog");
            Tap("Offers/IdleXStoreActivitiesBanner(Clone)/m_ClickButton");
            Assert.Equal("Income Offer", TextAt("IdleXStoreDetailView/m_TitleText"));
            Tap("IdleXStoreDetailView/m_PurchaseBtn");
            EngineLoop.Step();
            // An unpaid answer grants nothing, the multiplier stays at 1, and the detail view
            // stays open.
            Assert.Equal(0, Common.SuperCash);
            Assert.Equal(1, Common.StoreIapModel.IncomeOfferMul);
            Assert.Equal("Income Offer", TextAt("IdleXStoreDetailView/m_TitleText"));

            GiftIAPManager.TestPays = true;
            Tap("IdleXStoreDetailView/m_PurchaseBtn");
            Assert.Equal(300, Common.SuperCash);
            Assert.Equal(2, Common.StoreIapModel.IncomeOfferMul);
            Assert.Equal("Get Income Offer", TextAt(Popup));
            Tap("IdleXBoughtOrUseView/m_ClaimBtn");
            // Once the income offer is bought, the banner moves on to the idle cash offer.
            Assert.Equal("Idle Cash Offer", TextAt("Offers/IdleXStoreActivitiesBanner(Clone)/Title"));

            Tap("Offers/IdleXStoreActivitiesBanner(Clone)/m_ClickButton");
            Tap("IdleXStoreDetailView/m_PurchaseBtn");
            Assert.Equal(2, Common.StoreIapModel.IdleCashOfferMul);
            Tap("IdleXBoughtOrUseView/m_ClaimBtn");

            Tap("Deliveries/IdleXStoreDeliveryBanner(Clone)");
            Assert.Equal("50 diamonds \\nevery day for 30 Days", TextAt("IdleXStoreDetailItem(Clone)/m_DesText"));
            Tap("IdleXStoreDetailView/m_PurchaseBtn");
            IdleXStoreDelivery delivery = Common.StoreIapModel.StoreDeliveries["idlex_delivery_1"];
            Assert.Equal(50, delivery.RewardEachDay);
            // Thirty days of 86400 seconds each, 2,592,000 seconds.
            Assert.Equal(30L * 86400, delivery.DeliveryEndTime - delivery.DeliveryStartTime);
            // A bought delivery has no banner name on screen.
            Assert.Null(TextAt("Deliveries/IdleXStoreDeliveryBanner(Clone)/m_TxtName"));
        }

        [Fact]
        public void AKeptPropUsedFromThePropsViewRaisesIncomeForItsTimeAndTheOverviewListsIt()
        {
            StartWithStore();
            Tap("Floors/IdleXWorkerView(Clone)/LockView/UnlockBtns/UnlockWithCashBtn");
            EngineLoop.Run(3);
            HireManagers();
            // The idle income is read before the prop is used, so that the doubling and the return
            // can be compared.
            double idle = IdleXUserDataController.Instance.GetUserData().CashData.IdleCash;
            IdleXUserDataController.Instance.ChangeNotUsedPropCount(true, TypeOfProp.X2, 3600, 1);
            Tap("PropsTog");
            Tap("Saved/IdleXNoUsedPropItem(Clone)/UseBtn");
            Tap("IdleXConfirmUseView/UseBtn");
            Assert.Equal("2x Income Boost", TextAt(Popup));
            Assert.Equal(2, IdleXBuffDataController.Instance.GetToolsFactor());
            Assert.Equal(" X2", TextAt(TopBar));
            Assert.Equal("x2", TextAt("IdleXPropsView/m_BoostNumText"));
            Tap("IdleXBoughtOrUseView/m_ClaimBtn");

            Tap("IdleXPropsView/TotalBtn");
            Assert.Equal("2x Income Boost", TextAt("IdleXBoostOverItem(Clone)/m_IncomeText"));
            Assert.Equal("2x Income", TextAt("IdleXBoostTotalItem(Clone)/m_BoostTotalText"));
            // The X2 boost doubles the idle income.
            Assert.Equal(2 * idle, IdleXUserDataController.Instance.GetUserData().CashData.IdleCash);

            // 3601 seconds run just past the 3600-second boost, after which the factor returns to
            // 1.
            EngineLoop.Run(3601);
            Assert.Equal(idle, IdleXUserDataController.Instance.GetUserData().CashData.IdleCash);
            Assert.Equal(1, IdleXBuffDataController.Instance.GetToolsFactor());
            Assert.Equal("", TextAt(TopBar));
            Assert.Null(TextAt("IdleXBoostOverItem(Clone)/m_IncomeText"));
            Assert.Equal("1x Income", TextAt("IdleXBoostTotalItem(Clone)/m_BoostTotalText"));
            // The overview lies over the props view: back returns to it.
            Tap("IdleXBoostOverview/m_BackBtn");
            EngineLoop.Step();
            // Back from the overview returns to the props view below it.
            Assert.NotNull(IdleXWindowManager.GetView("PropsView/IdleXPropsView"));
        }

        [Fact]
        public void TheStoreAndPropsHintsShownTogetherEachGoWithATapOnTheirOwnTab()
        {
            StartWithStore(GuideState.Guiding, GuideState.Guiding);
            // Both hints show together, in sorted order.
            Assert.Equal(new[] { "FIRST_CLICK_PROP", "FIRST_CLICK_STORE" }, Hints());
            Tap("StoreTog");
            // A tap on one tab removes only that tab's hint.
            Assert.Equal(new[] { "FIRST_CLICK_PROP" }, Hints());
            Tap("PropsTog");
            Assert.Empty(Hints());
        }

        [Fact]
        public void TheCashPlusTheDiamondReadoutAndTheTopBarPropsOpenTheStoreAndTheProps()
        {
            StartWithStore();
            // The plus next to the cash opens the store.
            Tap("IdleXMainView/Cash/AddCash");
            Assert.NotNull(IdleXWindowManager.GetView("StoreView/IdleXStoreView"));
            Tap("IdleXStoreView/m_BackBtn");
            EngineLoop.Step();
            Assert.Null(IdleXWindowManager.GetView("StoreView/IdleXStoreView"));

            Tap("IdleXMainView/SuperCash/SuperCashBg");
            Assert.NotNull(IdleXWindowManager.GetView("StoreView/IdleXStoreView"));
            Tap("IdleXStoreView/m_BackBtn");

            // Tapping the props in the top bar opens the props view.
            Tap("Top/PropItemContent");
            Assert.NotNull(IdleXWindowManager.GetView("PropsView/IdleXPropsView"));
        }
    }
}
