/*
 * Builds the store popup from the purchase manager's shop and IAP configs: diamond packs, daily
 * delivery banners and offer banners are matched to IAP entries by sku, then boost and
 * instant-cash items follow. Awake keeps the cash and diamond texts in step with the user data
 * events, builds the grid, starts a login if needed and sets up the first-purchase guide. Update
 * then shows or hides the IAP sections every frame from network reachability and login state. A
 * banner click opens a detail popup whose purchase success closes and reopens this store. Item
 * callbacks scroll the list to the diamond section.
 */
using System;
using DG.Tweening;
using GameUtil;
using IdleXGameData;
using IdleXModel;
using IdleXRoot;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using GiftClient;

namespace IdleXView
{
	public class IdleXStoreView : MonoBehaviour
	{
		[SerializeField] private Transform m_CashContentTra = null;
		[SerializeField] private Transform m_IncomeContentTra = null;
		[SerializeField] private Transform m_DiamondContentTra = null;
		[SerializeField] private Transform m_DeliveryContentTra = null;
		[SerializeField] private Transform m_OfferContentTra = null;
		[SerializeField] private Button m_BackBtn = null;
		[SerializeField] private ScrollRect m_StoreScroll = null;
		[SerializeField] private RectTransform m_ContentTra = null;
		[SerializeField] private RectTransform m_ViewportTra = null;
		[SerializeField] private TextMeshProUGUI m_CashNumText = null;
		[SerializeField] private TextMeshProUGUI m_DiamondNumText = null;
		[SerializeField] private IdleXStoreBonusBanner m_StoreBonusBanner = null;
		[SerializeField] private GameObject m_StoreActivitiesBannerObj = null;
		[SerializeField] private GameObject m_StoreDeliveryBannerObj = null;
		[SerializeField] private GameObject m_StoreCashItemObj = null;
		[SerializeField] private GameObject m_StoreIncomeItemObj = null;
		[SerializeField] private GameObject m_StoreIapItemObj = null;
		/// <summary>
		/// Counts the delivery and offer banners shown; InitGrid zeroes it, the Instantiate methods
		/// add to it, and the total goes to the open-shop tracking call.
		/// </summary>
		private int mShowOfferNum = 0;

		/// <summary>
		/// Raised in Start, which runs after Awake has already built the grid.
		/// </summary>
		public Action AfterFinishedInit;
		public Action AfterCloseStore;

		public Transform CashNumTrans { get { return m_CashNumText.transform; } }

		public Transform SuperCashNumTrans { get { return m_DiamondNumText.transform; } }

		private void Awake()
		{
			m_BackBtn.onClick.AddListener(ExitView);
			// Texts are filled once here because the change events only fire on later changes.
			OnCashChange();
			OnSuperCashChanged();
			InitGrid();
			CheckToLogin();
			Singleton<IdleXUserDataController>.Instance.OnCashChanged += OnCashChange;
			Singleton<IdleXUserDataController>.Instance.OnSuperCashChanged += OnSuperCashChanged;
			// NotStart waits for the first-click-store message; Guiding resumes the guide at once;
			// any other state shows no guide.
			switch (Singleton<IdleXUserDataController>.Instance.GetUserCommonData().GuideOnceDataModel.GetGuidState("IDLEX_GUIDE_ONCE_KEY_FIRST_BUY_PROP_ITEM"))
			{
				case GuideState.NotStart:
					Messenger.AddListener("IDLEX_GUIDE_ONCE_KEY_FIRST_CLICK_STORE", OnFirstClickStore);
					break;
				case GuideState.Guiding:
					ShowGuide();
					break;
			}
		}

		private void Start()
		{
			if (AfterFinishedInit != null)
			{
				AfterFinishedInit();
			}
		}

		/// <summary>
		/// Runs each frame, so the IAP sections follow connectivity and login changes after the
		/// one-time setting made in CheckToLogin.
		/// </summary>
		private void Update()
		{
			if (Application.internetReachability != NetworkReachability.NotReachable
				&& Singleton<IdleXUserInfoController>.Instance.IsLoggedIn)
			{
				SetIapVisible(true);
			}
			else
			{
				SetIapVisible(false);
			}
		}

		private void OnDestroy()
		{
			Singleton<IdleXUserDataController>.Instance.OnCashChanged -= OnCashChange;
			Singleton<IdleXUserDataController>.Instance.OnSuperCashChanged -= OnSuperCashChanged;
			// Also covers the case where the store closes before the first-click message arrives;
			// OnFirstClickStore removes the same listener itself.
			Messenger.RemoveListener("IDLEX_GUIDE_ONCE_KEY_FIRST_CLICK_STORE", OnFirstClickStore);
		}

		private void InitGrid()
		{
			mShowOfferNum = 0;
			GiftShopConfig shopConfig = Singleton<IdleXPurchaseManager>.Instance.ShopConfig;
			GiftIAPConfig iapConfig = Singleton<IdleXPurchaseManager>.Instance.IapConfig;
            InstantiateDiamond(shopConfig, iapConfig);
            InstantiateBoost(shopConfig, iapConfig);
            InstantiateCash(shopConfig);
			Singleton<IdleXXiBehaviorTrackHelper>.Instance.TrackOpenMarketShop(mShowOfferNum);
		}

		private void InstantiateDiamond(GiftShopConfig shopConfig, GiftIAPConfig iapConfig)
		{
			// Each config item is checked against every IAP entry: an item with no matching sku
			// shows nothing, and each matching entry adds one more item.
			foreach(var diamond in shopConfig.GetCategory(StoreCategoryType.Diamonds).items){
				foreach(var iap in iapConfig.iap_list){
					if (iap.sku.Equals(diamond.sku)){
						var diamondItem = Instantiate(m_StoreIapItemObj, m_DiamondContentTra).GetComponent<IdleXStoreIapItem>();
						diamondItem.Init(iap, diamond.count);
					}
				}
			}
			foreach(var delivery in shopConfig.GetCategory(StoreCategoryType.DailyDelivery).offers){
				foreach(var iapInfo in iapConfig.iap_list){
					// A delivery appears only if the IAP can be initialised and no delivery with
					// the same product_id has been bought.
					if (iapInfo.sku.Equals(delivery.sku) && Singleton<IdleXPurchaseManager>.Instance.CheckCanInitIap(iapInfo)
						&& !Singleton<IdleXPurchaseManager>.Instance.CheckHadPurchasedSameDelivery(iapInfo.product_id)){
						mShowOfferNum++;
						var deliveryBanner = Instantiate(m_StoreDeliveryBannerObj, m_DeliveryContentTra).GetComponent<IdleXStoreDeliveryBanner>();
						deliveryBanner.Init(delivery.title);
						// The lambda captures this iteration's delivery and iapInfo, so each
						// banner opens its own entry.
						deliveryBanner.OnClickBanner = () =>{
							var detailView = IdleXWindowManager.ShowPopupView("StoreView/IdleXStoreDetailView").GetComponent<IdleXStoreDetailView>();
							detailView.InitDelivery(delivery, iapInfo);
							detailView.OnPurchaseSuccess = ResetStoreView;
						};
					}
				}
			}
			if(m_DeliveryContentTra.childCount > 0){
				// Width is fixed at 1080 and height is 24 plus 400 per banner; for example 2
				// banners give 24 + 800 = 824.
				m_DeliveryContentTra.GetComponent<RectTransform>().sizeDelta = new Vector2(1080, 24 + 400 * m_DeliveryContentTra.childCount);
			}else{
				// With no banners the height is set to -24.
				m_DeliveryContentTra.GetComponent<RectTransform>().sizeDelta = new Vector2(1080, -24);
			}
		}

		private void InstantiateBoost(GiftShopConfig shopConfig, GiftIAPConfig iapConfig)
		{
			foreach(var offer in shopConfig.GetCategory(StoreCategoryType.Offers).offers){
				foreach(var iapInfo in iapConfig.iap_list){
					// Unlike deliveries, offers are not filtered by earlier purchases.
					if (iapInfo.sku.Equals(offer.sku) && Singleton<IdleXPurchaseManager>.Instance.CheckCanInitIap(iapInfo)){
						mShowOfferNum++;
						var offerBanner = Instantiate(m_StoreActivitiesBannerObj, m_OfferContentTra).GetComponent<IdleXStoreActivitiesBanner>();
						offerBanner.Init(offer.title);
						offerBanner.OnClickBanner = () =>{
							var detailView = IdleXWindowManager.ShowPopupView("StoreView/IdleXStoreDetailView").GetComponent<IdleXStoreDetailView>();
							detailView.InitOffer(offer, iapInfo);
							detailView.OnPurchaseSuccess = ResetStoreView;
						};
					}
				}
			}
			if(m_OfferContentTra.childCount > 0){
				m_OfferContentTra.GetComponent<RectTransform>().sizeDelta = new Vector2(1080, 24 + 400 * m_OfferContentTra.childCount);
			}else{
				m_OfferContentTra.GetComponent<RectTransform>().sizeDelta = new Vector2(1080, -24);
			}
			// Boost items are not matched against IAP entries, and SetIapVisible does not hide
			// them.
			foreach(var boost in shopConfig.GetCategory(StoreCategoryType.Boosts).items){
				var incomeItem = Instantiate(m_StoreIncomeItemObj, m_IncomeContentTra).GetComponent<IdleXStoreIncomeItem>();
                incomeItem.Init(boost);
                incomeItem.MoveToDiamond = MoveToDiamond;
			}
		}

		private void InstantiateCash(GiftShopConfig shopConfig)
		{
			foreach(var cash in shopConfig.GetCategory(StoreCategoryType.InstantCash).items){
				var cashItem = Instantiate(m_StoreCashItemObj, m_CashContentTra).GetComponent<IdleXStoreCashItem>();
				cashItem.Init(cash);
                cashItem.MoveToDiamond = MoveToDiamond;
			}
		}

		private void SetIapVisible(bool isVisible)
		{
			// The bonus banner needs both the visibility flag and CanShowPurchaseBonus.
			m_StoreBonusBanner.gameObject.SetActive(isVisible && IdleXPurchaseManager.CanShowPurchaseBonus());

			m_DiamondContentTra.gameObject.SetActive(isVisible);
			m_DeliveryContentTra.gameObject.SetActive(isVisible);
			m_OfferContentTra.gameObject.SetActive(isVisible);
		}

		private void CheckToLogin()
		{
			if (!Singleton<IdleXUserInfoController>.Instance.IsLoggedIn)
			{
				// Login is asynchronous: success only sets IsLoggedIn, and Update reveals the IAP
				// sections on a later frame; a failure leaves the flag false, so they stay hidden.
				Client.Login((GiftClient.LoginAPOutput onSuccess) =>
				{
					Singleton<IdleXUserInfoController>.Instance.IsLoggedIn = true;
				}, (GiftUnityNetwork.NetworkError onFail) =>
				{
				});
				SetIapVisible(false);
			}
			else
			{
				SetIapVisible(true);
			}
		}

		public void MoveToDiamond()
		{
			Singleton<EventLogger>.Instance.LogEvent("diamond_shop", "action", "show");
			MoveScroll(m_DiamondContentTra);
		}

		public void MoveToCash()
		{
			Singleton<EventLogger>.Instance.LogEvent("coin_shop", "action", "show");
			// A normalized position of 0 is the bottom of the ScrollRect; the move is eased over
			// 0.6 seconds.
			DOTween.To(() => m_StoreScroll.verticalNormalizedPosition, (float y) => { m_StoreScroll.verticalNormalizedPosition = y; }, 0, 0.6f).SetEase(Ease.OutQuart);
		}

		public void MoveToIncome()
		{
			Singleton<EventLogger>.Instance.LogEvent("boost_shop", "action", "show");
			MoveScroll(m_IncomeContentTra);
		}

		private void MoveScroll(Transform target)
		{
			// The layout is rebuilt first so freshly instantiated items have final positions
			// before they are measured.
			LayoutRebuilder.ForceRebuildLayoutImmediate(m_ContentTra);
			// This is the gap between the content and the target in viewport space. When the
			// content is a direct child of the viewport, moving it to this Y puts the target at
			// the viewport's origin. For example, content at 0 and target at -900 give 900, and
			// the target ends at 0.
			var position = m_ViewportTra.InverseTransformPoint(m_ContentTra.position) - m_ViewportTra.InverseTransformPoint(target.position);
			m_ContentTra.DOLocalMoveY(position.y, 0.6f).SetEase(Ease.OutQuart);
		}

		private void OnCashChange()
		{
			m_CashNumText.text = NumberUnit.MinifyFormat(Singleton<IdleXUserDataController>.Instance.GetUserCommonData().GetCurrentCash());
		}

		private void OnSuperCashChanged()
		{
			m_DiamondNumText.text = NumberUnit.MinifyFormat(Singleton<IdleXUserDataController>.Instance.GetUserCommonData().SuperCash);
		}

		private void ResetStoreView()
		{
			// The close also raises AfterCloseStore before the store popup is requested again.
			ExitView();
            IdleXWindowManager.ShowPopupView("StoreView/IdleXStoreView");
		}

		private void ExitView()
		{
			HQSound.PlaySound("IdleXButtonSound");
			IdleXWindowManager.CloseView("StoreView/IdleXStoreView");
			if (AfterCloseStore != null)
			{
				AfterCloseStore();
			}
		}

		private void ShowGuide()
		{
			// Uses the first income item, so at least one boost item must have been built by
			// InitGrid beforehand.
			m_IncomeContentTra.GetChild(0).GetComponent<IdleXStoreIncomeItem>().StartGuide();
		}

		private void OnFirstClickStore()
		{
			// Saving Guiding makes later openings take the Guiding case in Awake, and removing the
			// listener keeps this handler to a single run.
			Singleton<IdleXUserDataController>.Instance.GetUserCommonData().GuideOnceDataModel.SetGuidState("IDLEX_GUIDE_ONCE_KEY_FIRST_BUY_PROP_ITEM", GuideState.Guiding);
			ShowGuide();
			Messenger.RemoveListener("IDLEX_GUIDE_ONCE_KEY_FIRST_CLICK_STORE", OnFirstClickStore);
		}
	}
}
