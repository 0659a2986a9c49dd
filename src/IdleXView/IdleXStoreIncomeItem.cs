/*
 * Store row selling a timed income boost for diamonds, with a one-time guided first purchase.
 * Normally a click checks the balance, then opens a confirmation popup that spends diamonds and
 * adds an unused boost, or opens the diamond-shortage popup. StartGuide swaps in a zero-cost copy
 * of the item and rewires both buttons to FirstBuyBtnListener. That listener grants the boost,
 * marks the guide complete and broadcasts the guide message. OnFirstBuyPropItem then restores the
 * real item and completes the guide icon.
 */
using GameUtil;
using IdleXModel;
using UnityEngine;
using UnityEngine.UI;

using TMPro;
using DG.Tweening;
using IdleXRoot;
using GiftClient;
using IdleXGameData;

namespace IdleXView
{
	public class IdleXStoreIncomeItem : MonoBehaviour {

        [SerializeField] private TextMeshProUGUI m_TileText;
        [SerializeField] private Button m_BuyBtn;
        [SerializeField] private Button m_BuySmallBtn;
        [SerializeField] private TextMeshProUGUI m_PriceText;
        [SerializeField] private Image m_ItemIconImg;

		public System.Action MoveToDiamond;
		/// <summary>
		/// The item's income_increase_factor cast to TypeOfProp. Its int value is printed as the
		/// boost multiplier.
		/// </summary>
		TypeOfProp mCurPropType;
        /// <summary>
        /// The item currently displayed and charged. StartGuide replaces it with a zero-cost copy.
        /// </summary>
        GiftStoreItem mIncomeItemInfo;
		/// <summary>
		/// The configured item, kept so the real price can be restored after the guide.
		/// </summary>
		GiftStoreItem mRealIncomeItemInfo;

		IdleXGuideIcon m_PropItemGuideIcon;

        public void Init(GiftStoreItem storeItemInfo) 
        {
			mIncomeItemInfo = storeItemInfo;
			mRealIncomeItemInfo = storeItemInfo;
			mCurPropType = (TypeOfProp)storeItemInfo.income_increase_factor;
            SetItemImage();
			SetItemText();
			m_BuyBtn.onClick.AddListener(BuyBtnListener);
			m_BuySmallBtn.onClick.AddListener (BuyBtnListener);
        }

        private void SetItemImage()
        {
            m_ItemIconImg.sprite = IdleXPropsSystemController.Instance.GetStorePropIcon(mCurPropType, mIncomeItemInfo.active_time_seconds);
        }

        private void SetItemText()
        {
			// The title shows the boost duration. The price shows the diamond cost, which reads
			// zero during the guide.
			m_TileText.text = NumberUnit.TimeFormat(mIncomeItemInfo.active_time_seconds);
            m_PriceText.text = NumberUnit.MinifyFormat(mIncomeItemInfo.diamonds_cost);
        }

        private void BuyBtnListener() 
		{
			HQSound.PlaySound("IdleXButtonSound");
            Singleton<EventLogger>.Instance.LogEvent("boost_shop",
				"click",
				string.Format("{0}x_{1}", (int)mCurPropType , NumberUnit.TimeFormat(mIncomeItemInfo.active_time_seconds)));
			
			if (IdleXUserDataController.Instance.GetUserCommonData().SuperCash >= mIncomeItemInfo.diamonds_cost) 
            {
                var confirmPurchaseView = IdleXWindowManager.ShowPopupView("StoreView/IdleXConfirmPurchaseView").GetComponent<IdleXConfirmPurchaseView>();
                
                confirmPurchaseView.Init(string.Format("{0}x income for {1} in all markets",(int)mCurPropType,NumberUnit.TimeFormat(mIncomeItemInfo.active_time_seconds))
                              ,mIncomeItemInfo.diamonds_cost, m_ItemIconImg.sprite);

                confirmPurchaseView.OnPurchaseSuccess = OnPurchaseSuccess;
            }
            else 
            {
                OnNotEnoughDiamonds();
            }
		}

		private void OnPurchaseSuccess()
		{
            Singleton<IdleXXiBehaviorTrackHelper>.Instance.TrackBuyMarketShop("boost", (int)mCurPropType);
            Singleton<EventLogger>.Instance.OnGameBuy(string.Format("{0}x_{1}", (int)mCurPropType, NumberUnit.TimeFormat(mIncomeItemInfo.active_time_seconds)), 
				2, mIncomeItemInfo.diamonds_cost);
            IdleXUserDataController.Instance.ChangeSuperCash(false, mIncomeItemInfo.diamonds_cost);
            // Adds mIncomeItemInfo.count to the unused prop count for this type and duration.
            IdleXUserDataController.Instance.ChangeNotUsedPropCount(true, mCurPropType, mIncomeItemInfo.active_time_seconds, mIncomeItemInfo.count);
            IdleXRewardViewController.ShowGetIncomeRewardView(m_ItemIconImg.sprite, mCurPropType, mIncomeItemInfo.active_time_seconds);
        }

        private void OnNotEnoughDiamonds() 
        {
            var noDiamondsView = IdleXWindowManager.ShowPopupView("StoreView/IdleXNoDiamondsView").GetComponent<IdleXNoDiamondsView>();
            noDiamondsView.ButtonTextStr = "Get More";
			noDiamondsView.MoveStoreScroll =  MoveToDiamond;
        }

		public void StartGuide()
		{
			// The copy keeps the real factor, count and duration but sets diamonds_cost to 0, so
			// the guided purchase deducts nothing.
			mIncomeItemInfo = new GiftStoreItem()
			{
				ItemType = StoreItemType.Boost,
				item = StoreItemType.Boost.ToString(),
				income_increase_factor = mRealIncomeItemInfo.income_increase_factor,
				count = mRealIncomeItemInfo.count,
				active_time_seconds = mRealIncomeItemInfo.active_time_seconds,
				diamonds_cost = 0
			};
			SetItemText();

			var objGuideIcon = Instantiate(AssetUtils.GetPrefabView("GuideView/IdleXGuideIcon"));
			m_PropItemGuideIcon = objGuideIcon.GetComponent<IdleXGuideIcon>();
			m_PropItemGuideIcon.Init("IDLEX_GUIDE_ONCE_KEY_FIRST_BUY_PROP_ITEM", m_BuySmallBtn.GetComponent<RectTransform>());
			Messenger.AddListener ("IDLEX_GUIDE_ONCE_KEY_FIRST_BUY_PROP_ITEM", OnFirstBuyPropItem);

			Transform transParent = transform.parent;
			// If the parent has a fourth child, the guide icon moves under it and is placed 340
			// units up. Otherwise it stays where Instantiate put it, with no parent.
			if (transParent.childCount > 3)
			{
				m_PropItemGuideIcon.transform.SetParent(transform.parent.GetChild(3));
				m_PropItemGuideIcon.transform.localPosition = new Vector2(0, 340);
			}

			// Removing all listeners drops the normal BuyBtnListener added in Init, so a guide
			// click cannot also start the paid flow.
			m_BuySmallBtn.onClick.RemoveAllListeners();
			m_BuySmallBtn.onClick.AddListener(FirstBuyBtnListener);
			m_BuyBtn.onClick.RemoveAllListeners();
			m_BuyBtn.onClick.AddListener(FirstBuyBtnListener);
		}

		void FirstBuyBtnListener()
		{
			HQSound.PlaySound("IdleXButtonSound");
			// There is no balance check, because this listener is only wired by StartGuide, whose
			// cost is zero.
			IdleXUserDataController.Instance.ChangeSuperCash(false, mIncomeItemInfo.diamonds_cost);
            IdleXUserDataController.Instance.ChangeNotUsedPropCount(true, mCurPropType, mIncomeItemInfo.active_time_seconds, mIncomeItemInfo.count);
            var view = IdleXRewardViewController.ShowGetIncomeRewardView(m_ItemIconImg.sprite, mCurPropType, mIncomeItemInfo.active_time_seconds);
			view.OnCloseView = delegate() 
			{
				var storeView = IdleXWindowManager.GetView("StoreView/IdleXStoreView");
				if (storeView)
				{
					IdleXMessageBoxManager.ShowLabelTips("Boost has been placed in your inventory.", storeView.transform, 2.0f);
				}
			};

			IdleXUserDataController.Instance.GetUserCommonData().GuideOnceDataModel.SetGuidState(
				"IDLEX_GUIDE_ONCE_KEY_FIRST_BUY_PROP_ITEM", GuideState.Complete);

			// The broadcast reaches OnFirstBuyPropItem, which StartGuide registered, and that
			// restores the real item. Both buttons then return to the normal purchase flow.
			Messenger.Broadcast("IDLEX_GUIDE_ONCE_KEY_FIRST_BUY_PROP_ITEM");
			m_BuyBtn.onClick.RemoveAllListeners();
			m_BuyBtn.onClick.AddListener(BuyBtnListener);
			m_BuySmallBtn.onClick.RemoveAllListeners();
			m_BuySmallBtn.onClick.AddListener(BuyBtnListener);
		}

		void ResetNormalPrice()
		{
			mIncomeItemInfo = mRealIncomeItemInfo;
			SetItemText();
		}

		void OnFirstBuyPropItem()
		{
			// The reference is cleared after completion, so SetComplete is not called twice.
			if (m_PropItemGuideIcon)
			{
				m_PropItemGuideIcon.SetComplete();
				m_PropItemGuideIcon = null;
			}
			ResetNormalPrice();

			Messenger.RemoveListener("IDLEX_GUIDE_ONCE_KEY_FIRST_BUY_PROP_ITEM", OnFirstBuyPropItem);
		}

		private void OnDestroy()
		{
			// Removes the guide listener in case the row is destroyed before the guide finishes.
			Messenger.RemoveListener("IDLEX_GUIDE_ONCE_KEY_FIRST_BUY_PROP_ITEM", OnFirstBuyPropItem);
		}
	}
}
