/*
 * Detail popup for a real-money store package. The opener calls either InitOffer or InitDelivery.
 * Each sets the title and price, adds one detail row per supported item, and wires the purchase
 * button to the IAP purchase. On a successful result, every item in the package is granted through
 * AddStoreItem, the buy is tracked, OnPurchaseSuccess runs, the popup closes and a reward view
 * opens. A failed result does nothing. Delivery packages also instantiate a package prefab whose
 * sprite goes to the reward view.
 */
using System;
using GameUtil;
using IdleXModel;

using IdleXRoot;
using UnityEngine;
using UnityEngine.UI;
using GiftClient;
using TMPro;
using GiftUnityIAP;

namespace IdleXView
{
    /// <summary>
    /// 商店礼包详情弹窗
    /// </summary>
    public class IdleXStoreDetailView : MonoBehaviour 
	{
        private const string INCOMEOFFER = "Income Offer";
        private const string IDLECASHOFFER = "Idle Cash Offer";

		[SerializeField] private Button m_BackBtn;
        [SerializeField] private Button m_PurchaseBtn;

		[SerializeField] private TextMeshProUGUI m_TitleText;
		[SerializeField] private TextMeshProUGUI m_PriceText;

        [SerializeField] private GameObject m_DetailItemPrefabObj;
        [SerializeField] private Transform m_DetailItemContentTra;
        [SerializeField] private Transform m_ContentImageTrans;

        /// <summary>
        /// Set only by SetContent, so it stays null for packages opened through InitOffer.
        /// </summary>
        private Sprite m_PackageSprite;
        /// <summary>
        /// Invoked just before the popup closes after a successful purchase. It may be left null.
        /// </summary>
        public Action OnPurchaseSuccess;

		private void Start () {
			m_BackBtn.onClick.AddListener (ExitView);
		}
        /// <summary>
        /// 初始化折扣礼包
        /// </summary>
        public void InitOffer(GiftStoreOfferInfo storeOffer, GiftIAPInfo iapConfig)
        {
            SetTitle(storeOffer.title);
            // The price is shown as a dollar sign followed by the configured IAP price.
            m_PriceText.text = "$" + iapConfig.price;

            InitItem(storeOffer);
            m_PurchaseBtn.onClick.AddListener(() =>
            {
                HQSound.PlaySound("IdleXButtonSound");

				IdleXPurchaseManager.Instance.Purchase(iapConfig,
					(result, product) =>
					{
						if (result.Result)
						{
							foreach (var item in storeOffer.items)
							{
								// Only diamond deliveries receive the product id; every other item
								// gets null. Offers also pass null where deliveries pass their
								// title.
								IdleXPurchaseManager.Instance.AddStoreItem(item, (item.ItemType == StoreItemType.DeliveryDiamond) ? iapConfig.product_id : null, null);
							}

							IdleXXiBehaviorTrackHelper.Instance.TrackBuyMarketShop("offer", 1);

							PurchaseSuccessExit();
							// Offers open the reward view without a package sprite. The bonus flag
							// comes from the IAP config.
							IdleXRewardViewController.ShowDeliveryOfferRewardView(storeOffer.title, null,  iapConfig.have_bonus);
						}
						else 
						{
						}
					}, null);
            });
        }
        /// <summary>
        /// 初始化delivery
        /// </summary>
        public void InitDelivery(GiftStoreOfferInfo storeDelivery, GiftIAPInfo iapConfig) 
        {
            SetTitle(storeDelivery.title);
            // This must run before a purchase can succeed, so that m_PackageSprite is ready for
            // the reward view.
            SetContent(storeDelivery.title);
            m_PriceText.text = "$" + iapConfig.price;

            InitItem(storeDelivery);
            m_PurchaseBtn.onClick.AddListener(() =>
            {
                HQSound.PlaySound("IdleXButtonSound");
				IdleXPurchaseManager.Instance.Purchase(iapConfig,
					(result, product) =>
				{
					if (result.Result)
					{
						foreach (var item in storeDelivery.items)
						{
							IdleXPurchaseManager.Instance.AddStoreItem(item, (item.ItemType == StoreItemType.DeliveryDiamond) ? iapConfig.product_id : null, storeDelivery.title);
						}
						IdleXXiBehaviorTrackHelper.Instance.TrackBuyMarketShop("offer", 1);

						PurchaseSuccessExit();
						IdleXRewardViewController.ShowDeliveryOfferRewardView(storeDelivery.title, m_PackageSprite, iapConfig.have_bonus);
					}
					else 
					{
					}
				}, null);
            });
        }

        private void SetTitle(string title) 
        {
			m_TitleText.text = title;
        }

        private void SetContent(string name) 
        {
            // Instantiates the prefab named after the title under the content image transform and
            // keeps its IdleXPackageContent sprite. The prefab must carry that component.
            m_PackageSprite = Instantiate(AssetUtils.GetPrefabView("StoreView/DeliveryItem/" + name), m_ContentImageTrans).GetComponent<IdleXPackageContent>().GetPackageSprite();
        }

        /// <summary>
        /// Item types not listed in the switch, such as Boost, get no row. Each listed item adds
        /// its own row, so a repeated item adds a repeated row.
        /// </summary>
        private void InitItem(GiftStoreOfferInfo storeDelivery) 
        {
			foreach (var item in storeDelivery.items) 
			{
				switch (item.ItemType)
				{
					case StoreItemType.DeliveryDiamond:
						AddDeliveryItem(item.diamonds_per_day, item.days);
						break;
					case StoreItemType.Diamonds:
						AddDiamondsItem(item.count);
						break;
					case StoreItemType.DoubleIdleCash:
						AddDoubleIdleCashItem(item.idle_increase_factor);
						break;
					case StoreItemType.DoubleCash:
						AddDoubleCashItem(item.income_increase_factor);
						break;
				}
			}
        }

        private void AddDoubleIdleCashItem(int mul) 
        {
            var item = Instantiate(m_DetailItemPrefabObj, m_DetailItemContentTra).GetComponent<IdleXStoreDetailItem>();
            // The row has text only, with no icon. A factor of 2 reads "2x Idle Cash forever".
            item.Init(null, mul + "x Idle Cash forever", string.Empty);
        }

        private void AddDoubleCashItem(int mul) 
        {
            var item = Instantiate(m_DetailItemPrefabObj, m_DetailItemContentTra).GetComponent<IdleXStoreDetailItem>();
            item.Init(null, mul + "x Income forever", string.Empty);
        }

        private void AddDeliveryItem(int diamonds, int days) 
        {
            var item = Instantiate(m_DetailItemPrefabObj, m_DetailItemContentTra).GetComponent<IdleXStoreDetailItem>();
            // For example, 50 diamonds for 30 days shows "50 diamonds" on one line and "every day
            // for 30 Days" on the next.
            item.Init(SpriteLoadHelper.LoadSprite("StoreView", "ix_store_diamond_icon"), 
                                                                diamonds + " diamonds \n" + "every day for "+days+" Days",
                                                                    string.Empty);
        }

        private void AddDiamondsItem(int diamonds) 
        {
            var item = Instantiate(m_DetailItemPrefabObj, m_DetailItemContentTra).GetComponent<IdleXStoreDetailItem>();
            item.Init(SpriteLoadHelper.LoadSprite("StoreView", "ix_store_diamond_icon"),
                                                                diamonds + " diamonds",
                                                                    string.Empty);
        }

        /// <summary>
        /// Only when haveBonus is true and the first-purchase bonus category exists, this adds one
        /// row per Boost item in that category. The income factor is cast to a prop type, which
        /// both picks the icon and is printed as the multiplier.
        /// </summary>
        private void InitBonusItem(bool haveBonus) 
        {
            var bonusList = IdleXPurchaseManager.Instance.ShopConfig.GetCategory(StoreCategoryType.FirstPurchase50xBonus);
            if (haveBonus && bonusList != null) 
            {
                foreach (var item in bonusList.items) 
                {
                    if(item.ItemType != StoreItemType.Boost)
                    {
                        continue;
                    }
                    var detailItem = Instantiate(m_DetailItemPrefabObj, m_DetailItemContentTra).GetComponent<IdleXStoreDetailItem>();
                    var incomeType = (IdleXModel.TypeOfProp)item.income_increase_factor;

                    detailItem.Init (IdleXPropsSystemController.Instance.GetStorePropIcon (incomeType, item.active_time_seconds),
                        "get a " + (int)incomeType + "x income boost",
                        "x" + item.count);
                }
            }
        }

        /// <summary>
        /// The opener's callback runs first, then the popup closes with a click sound.
        /// </summary>
        private void PurchaseSuccessExit() 
        {
            if (OnPurchaseSuccess != null) 
            {
                OnPurchaseSuccess();
            }
            ExitView();         
        }

        private void ExitView() 
		{
            HQSound.PlaySound("IdleXButtonSound");
			IdleXWindowManager.CloseView("StoreView/IdleXStoreDetailView");
		}
    }
}
