/*
 * Static helpers that open the shared "StoreView/IdleXBoughtOrUseView" popup on the PlayForeground
 * layer and fill in its title, icon, particle and description for different kinds of reward.
 * Several of them set OnCloseView, so closing the popup starts a follow-up. The cash and diamond
 * helpers play an explosion animation from the popup toward the store view's counters. The
 * income-boost helper opens the use-prop view. The prestige helper sends super cash toward the
 * main view. The constructor does nothing, and every helper is static.
 */
using GameUtil;
using IdleXGameData;
using IdleXModel;
using IdleXRoot;
using UnityEngine;

namespace IdleXView
{
    public class IdleXRewardViewController
    {
        public IdleXRewardViewController()
        {
        }

        public static void ShowUsePropRewardView(Sprite icon, TypeOfProp type)
        {
            var view = IdleXWindowManager.ShowPopupView("StoreView/IdleXBoughtOrUseView").GetComponent<IdleXBoughtOrUseView>();
            view.SetTitle("You Used");
            view.SetImage(icon);
            view.SetParticle(TypeOfParticle.Prop);
            // Casting to int prints the enum's numeric value as the multiplier, so a member whose
            // value is 2 reads "2x Income Boost".
            view.SetDescriptionText($"{(int)type}x Income Boost");
        }

        public static void ShowGetBonusRewardView(Sprite icon, TypeOfProp type)
        {
            var view = IdleXWindowManager.ShowPopupView("StoreView/IdleXBoughtOrUseView").GetComponent<IdleXBoughtOrUseView>();
            view.SetTitle("Bonus Item");
            view.SetImage(icon);
            view.SetParticle(TypeOfParticle.Prop);
            // Here the enum is interpolated without a cast, so its member name is shown rather
            // than its number.
            view.SetDescriptionText($"Get {type}");
        }

        public static void ShowGetCashRewardView(Sprite icon, double count)
        {
            var getCashView = IdleXWindowManager.ShowPopupView("StoreView/IdleXBoughtOrUseView").GetComponent<IdleXBoughtOrUseView>();
            getCashView.SetTitle("You Bought");
            getCashView.SetImage(icon);
            getCashView.SetParticle(TypeOfParticle.Prop);
            // The amount is shortened by NumberUnit.MinifyFormat before display.
            getCashView.SetDescriptionText($"Get {NumberUnit.MinifyFormat(count)} Cash ");
            getCashView.OnCloseView = () =>
            {
                // The store view is looked up only when the popup closes, so it is expected to be
                // open at that moment. Its CashNumTrans is the destination the cash flies toward
                // from the popup's particle container.
                var storeView = IdleXWindowManager.GetView("StoreView/IdleXStoreView").transform;
                CashExplosionAnimController.ExplosionCash(
                    storeView.GetComponentInChildren<IdleXStoreView>().CashNumTrans,
                    getCashView.ParticleContainerTra.position);
            };
        }

        public static void ShowDeliveryOfferRewardView(string name, Sprite icon, bool haveBonus)
        {
            var view = IdleXWindowManager.ShowPopupView("StoreView/IdleXBoughtOrUseView").GetComponent<IdleXBoughtOrUseView>();
            view.SetTitle("You Bought");
            view.SetImage(icon);
            view.SetParticle(TypeOfParticle.Prop);
            view.SetDescriptionText($"Get {name}");
        }

        public static void ShowGetDiamondRewardView(int count, Sprite icon, bool haveBonus)
        {
            var getDiamondsView = IdleXWindowManager.ShowPopupView("StoreView/IdleXBoughtOrUseView").GetComponent<IdleXBoughtOrUseView>();
            getDiamondsView.SetTitle("You Bought");
            getDiamondsView.SetImage(icon);
            getDiamondsView.SetParticle(TypeOfParticle.Prop);
            getDiamondsView.SetDescriptionText($"Get {count} Diamonds");
            getDiamondsView.OnCloseView = () =>
            {
                var storeView = IdleXWindowManager.GetView("StoreView/IdleXStoreView").transform;
                // Same pattern as the cash helper, but the animation uses ExplosionSuperCash and
                // targets the store's SuperCashNumTrans.
                CashExplosionAnimController.ExplosionSuperCash(
                    storeView.GetComponentInChildren<IdleXStoreView>().SuperCashNumTrans,
                    getDiamondsView.ParticleContainerTra.position);
            };
        }

        /// <summary>
        /// This is the only helper that returns the popup, so the caller can adjust it further.
        /// </summary>
        public static IdleXBoughtOrUseView ShowGetIncomeRewardView(Sprite icon, TypeOfProp type, int useTime)
        {
            var view = IdleXWindowManager.ShowPopupView("StoreView/IdleXBoughtOrUseView").GetComponent<IdleXBoughtOrUseView>();
            view.SetTitle("You Bought");
            view.SetImage(icon);
            view.SetParticle(TypeOfParticle.Prop);
            // The description combines the multiplier with a duration formatted by
            // NumberUnit.TimeFormat from useTime.
            view.SetDescriptionText($"Get {(int)type}x income boost \nfor {NumberUnit.TimeFormat(useTime)}");
            view.OnCloseView = () =>
            {
                // Closing chains straight into the use-prop view, passing the same type, duration
                // and icon.
                MonoSingleton<IdleXPropsSystemController>.Instance.ShowUsePropView(type, useTime, icon);
            };
            return view;
        }

        public static void ShowPrestigeSuccessfulView()
        {
            // The factor data is looked up by the selected index together with that entry's
            // current prestige level, so the popup shows the multiplier and super cash reward for
            // that pair.
            var selectedIndex = Singleton<IdleXUserDataController>.Instance.GetUserCommonData().CurrentIndex;
            var prestigeLevel = Singleton<IdleXUserDataController>.Instance.GetUserCommonData()
                              .BaseDataList[selectedIndex].PrestigeLevel;
            IdleXFactorData factorData = MonoSingleton<IdleXGameDataController>.Instance.GetIdleXFactorData(
                selectedIndex, prestigeLevel);
            var view = IdleXWindowManager.ShowPopupView("StoreView/IdleXBoughtOrUseView").GetComponent<IdleXBoughtOrUseView>();
            view.SetTitle("Market Prestige Successful!");
            view.SetImage(SpriteLoadHelper.LoadSprite("PrestigeView", "ix_prestige_icon"));
            view.SetParticle(TypeOfParticle.Prop);
            view.PrestigeSuccessful(factorData.Factor, factorData.SuperCashReward);
            view.OnCloseView = () =>
            {
                var mainView = IdleXWindowManager.GetView("MainView/IdleXMainView").transform;

                // The super cash flies from the popup's prestige diamond toward the main view's
                // IdleXMainSuperCashView.
                CashExplosionAnimController.ExplosionSuperCash(
                    mainView.GetComponentInChildren<IdleXMainSuperCashView>().transform,
                    view.PrestigeDiamondTrans.position);
            };
        }
    }
}
