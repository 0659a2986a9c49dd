using System;
using System.Collections.Generic;
using GameUtil;
using GiftClient;
using GiftUnityIAP;
using IdleXGameData;
using IdleXModel;
using IdleXView;
using UnityEngine.Purchasing;

namespace IdleXRoot
{
    /// <summary>
    /// The store's real-money side: loads the shop and IAP configs, buys products through the
    /// billing library and grants what a bought offer or delivery holds.
    /// </summary>
    public class IdleXPurchaseManager : Singleton<IdleXPurchaseManager>
    {
        private const int SECONDS_PER_DAY = 86400;

        public GiftShopConfig ShopConfig { get; private set; }

        public GiftIAPConfig IapConfig { get; private set; }

        /// <summary>
        /// True from Purchase until its answer, so the pause the store sheet causes is not taken
        /// as the player leaving.
        /// </summary>
        public bool IsPurchasing { get; private set; }

        /// <summary>
        /// Raised when the first-purchase bonus has been granted.
        /// </summary>
        public event Action OnGetPurchaseBonus;

        /// <summary>
        /// The first-purchase bonus is still to be had.
        /// </summary>
        public static bool CanShowPurchaseBonus()
        {
            return !Singleton<IdleXUserDataController>.Instance.GetUserCommonData().StoreIapModel.HasGotPurchaseBonus;
        }

        /// <summary>
        /// Loads the configs and registers the products. Runs before the user data exists, so it
        /// does not touch it.
        /// </summary>
        public void InitIap()
        {
            ShopConfig = Singleton<IdleXLocalConfigController>.Instance.GetLocalShopConfig();
            IapConfig = Singleton<IdleXLocalConfigController>.Instance.GetLocalIapConfig();
            var productIds = new List<string>();
            foreach (var info in IapConfig.iap_list)
            {
                productIds.Add(info.product_id);
            }
            GiftIAPManager.Instance.InitProducts(productIds);
        }

        /// <summary>
        /// The product can be sold: it is registered, and it is not an offer already bought
        /// (offers are bought once).
        /// </summary>
        public bool CheckCanInitIap(GiftIAPInfo info)
        {
            if (!GiftIAPManager.Instance.HasProduct(info.product_id))
            {
                return false;
            }
            var offers = ShopConfig.GetCategory(StoreCategoryType.Offers);
            if (offers != null && offers.offers.Exists(offer => offer.sku == info.sku))
            {
                return !GetStoreIapModel().StoreIapRecord.Contains(info.product_id);
            }
            return true;
        }

        /// <summary>
        /// A delivery bought with this product is still running.
        /// </summary>
        public bool CheckHadPurchasedSameDelivery(string productId)
        {
            return GetStoreIapModel().StoreDeliveries.ContainsKey(productId);
        }

        /// <summary>
        /// Buys the product; the callback hears the answer once. A paid purchase is recorded,
        /// the caller grants its goods, then the first-purchase bonus follows and all is saved.
        /// </summary>
        public void Purchase(GiftIAPInfo info, Action<GiftPurchaseResult, Product> callback, string payload)
        {
            IsPurchasing = true;
            GiftIAPManager.Instance.Purchase(info.product_id, payload, (result, product) =>
            {
                IsPurchasing = false;
                if (result.Result)
                {
                    var model = GetStoreIapModel();
                    model.StoreIapRecord.Add(info.product_id);
                    model.purchasedNum += info.price;
                }
                callback?.Invoke(result, product);
                if (result.Result)
                {
                    var bonusItems = info.have_bonus && CanShowPurchaseBonus() ? GrantPurchaseBonus() : null;
                    Singleton<IdleXUserDataController>.Instance.Save();
                    if (bonusItems != null)
                    {
                        ShowPurchaseBonus(bonusItems);
                    }
                }
            });
        }

        /// <summary>
        /// Grants one item of a bought offer or delivery. productId keys a diamond delivery;
        /// title names it.
        /// </summary>
        public void AddStoreItem(GiftStoreItem item, string productId, string title)
        {
            var userData = Singleton<IdleXUserDataController>.Instance;
            var model = GetStoreIapModel();
            switch (item.ItemType)
            {
                case StoreItemType.DeliveryDiamond:
                    long now = TimeUtils.GetCurrentUTSeconds();
                    model.StoreDeliveries[productId] = new IdleXStoreDelivery
                    {
                        DeliveryStartTime = now,
                        DeliveryEndTime = now + (long)item.days * SECONDS_PER_DAY,
                        RewardEachDay = item.diamonds_per_day,
                        DeliveryName = title
                    };
                    break;
                case StoreItemType.Diamonds:
                    userData.ChangeSuperCash(true, item.count);
                    break;
                case StoreItemType.DoubleIdleCash:
                    model.IdleCashOfferMul = item.idle_increase_factor;
                    break;
                case StoreItemType.DoubleCash:
                    model.IncomeOfferMul = item.income_increase_factor;
                    break;
                case StoreItemType.Boost:
                    userData.ChangeNotUsedPropCount(true, (TypeOfProp)item.income_increase_factor, item.active_time_seconds, item.count);
                    break;
            }
        }

        /// <summary>
        /// Grants the boosts of the first-purchase bonus category, once, and returns them.
        /// </summary>
        private List<GiftStoreItem> GrantPurchaseBonus()
        {
            GetStoreIapModel().HasGotPurchaseBonus = true;
            var granted = new List<GiftStoreItem>();
            var bonus = ShopConfig.GetCategory(StoreCategoryType.FirstPurchase50xBonus);
            if (bonus != null)
            {
                foreach (var item in bonus.items)
                {
                    if (item.ItemType == StoreItemType.Boost)
                    {
                        AddStoreItem(item, null, null);
                        granted.Add(item);
                    }
                }
            }
            OnGetPurchaseBonus?.Invoke();
            return granted;
        }

        /// <summary>
        /// One bonus popup for each granted boost, each once the reward popup before it closes, as
        /// one reward popup is open at a time.
        /// </summary>
        private static void ShowPurchaseBonus(List<GiftStoreItem> items, int next = 0)
        {
            if (next == items.Count)
            {
                return;
            }
            var open = IdleXWindowManager.GetView("StoreView/IdleXBoughtOrUseView");
            if (open != null)
            {
                var openView = open.GetComponent<IdleXBoughtOrUseView>();
                var closeAction = openView.OnCloseView;
                openView.OnCloseView = () =>
                {
                    closeAction?.Invoke();
                    ShowPurchaseBonus(items, next);
                };
                return;
            }
            var type = (TypeOfProp)items[next].income_increase_factor;
            IdleXRewardViewController.ShowGetBonusRewardView(
                MonoSingleton<IdleXPropsSystemController>.Instance.GetStorePropIcon(type, items[next].active_time_seconds), type);
            ShowPurchaseBonus(items, next + 1);
        }

        private static IdleXStoreIapModel GetStoreIapModel()
        {
            return Singleton<IdleXUserDataController>.Instance.GetUserCommonData().StoreIapModel;
        }
    }
}
