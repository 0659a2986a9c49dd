/*
 * Store row that sells in-game cash for diamonds. Init fixes the reward amount and fills the icon
 * and text. A click then opens one of two popups. If the balance covers the cost, a confirmation
 * popup opens, and its success callback spends the diamonds, adds the cash and shows a reward
 * view. Otherwise the diamond-shortage popup opens, wired to MoveToDiamond.
 */
using UnityEngine;
using UnityEngine.UI;

using TMPro;
using DG.Tweening;
using GameUtil;
using GiftClient;
using IdleXGameData;
using IdleXRoot;
using IdleXModel;

namespace IdleXView
{
	public class IdleXStoreCashItem : MonoBehaviour {

        [SerializeField] private TextMeshProUGUI m_TileText;
        [SerializeField] private Button m_BuyBtn;
        [SerializeField] private Button m_BuySmallBtn;
        [SerializeField] private TextMeshProUGUI m_PriceText;
        [SerializeField] private Image m_ItemIconImg;

		/// <summary>
		/// Passed on to the diamond-shortage popup, which calls it only when the store view is
		/// already open.
		/// </summary>
		public System.Action MoveToDiamond;
		double mRewardCount;
		GiftStoreItem mCashItemInfo;

        public void Init(GiftStoreItem storeItemInfo) 
        {
            mCashItemInfo = storeItemInfo;
			var commonModel = IdleXUserDataController.Instance.GetUserCommonData();
			// The reward is the current base data entry's idle cash times instant_cash_time. For
			// example, idle cash 250 with instant_cash_time 60 gives 15000. It is computed only
			// here, so later income changes do not update it.
			mRewardCount = commonModel.BaseDataList[commonModel.CurrentIndex].IdleCash * mCashItemInfo.instant_cash_time;

            SetItemImage();
            SetItemText();
            m_BuyBtn.onClick.AddListener(BuyBtnListener);
            m_BuySmallBtn.onClick.AddListener(BuyBtnListener);
        }

        private void SetItemImage()
        {
            m_ItemIconImg.sprite = SpriteLoadHelper.LoadSprite("StoreView", "ix_store_cash_"+mCashItemInfo.instant_cash_icon);
        }

        private void SetItemText()
        {
			m_TileText.text = NumberUnit.MinifyFormat(mRewardCount);
            m_PriceText.text = NumberUnit.MinifyFormat(mCashItemInfo.diamonds_cost);
        }

        private void BuyBtnListener() 
		{
			HQSound.PlaySound("IdleXButtonSound");
			Singleton<EventLogger>.Instance.LogEvent ("coin_shop",
				"click",
				mCashItemInfo.diamonds_cost.ToString ());

            // This only checks the balance. Nothing is deducted until the confirmation popup calls
            // OnPurchaseSuccess.
            if (IdleXUserDataController.Instance.GetUserCommonData().SuperCash >= mCashItemInfo.diamonds_cost) 
            {
                var confirmPurchaseView = IdleXWindowManager.ShowPopupView("StoreView/IdleXConfirmPurchaseView").GetComponent<IdleXConfirmPurchaseView>();
                confirmPurchaseView.Init(string.Format("{0} Cash", NumberUnit.MinifyFormat(mRewardCount)), mCashItemInfo.diamonds_cost, m_ItemIconImg.sprite);
                confirmPurchaseView.OnPurchaseSuccess = OnPurchaseSuccess;
            }
            else 
            {
                OnNotEnoughDiamonds();
            }
		}

		private void OnPurchaseSuccess()
		{
            Singleton<IdleXXiBehaviorTrackHelper>.Instance.TrackBuyMarketShop("cash", mRewardCount);
			Singleton<EventLogger>.Instance.OnGameBuy ("instantcash_" + mCashItemInfo.instant_cash_time,
				1, mCashItemInfo.diamonds_cost);
            // Diamonds are spent before cash is added. Both amounts come from the item and the
            // reward fixed in Init.
            IdleXUserDataController.Instance.ChangeSuperCash(false, mCashItemInfo.diamonds_cost);
            IdleXUserDataController.Instance.ChangeCash(true, mRewardCount);
            IdleXRewardViewController.ShowGetCashRewardView(m_ItemIconImg.sprite, mRewardCount);
        }

        private void OnNotEnoughDiamonds() 
        {
            var noDiamondsView = IdleXWindowManager.ShowPopupView("StoreView/IdleXNoDiamondsView").GetComponent<IdleXNoDiamondsView>();
            noDiamondsView.ButtonTextStr = "Get More";
			noDiamondsView.MoveStoreScroll =  MoveToDiamond;
        }
	}
}
