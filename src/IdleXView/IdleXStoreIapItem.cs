/*
 * Store row selling a diamond pack for real money. Init stores the IAP config and diamond count,
 * then fills the icon, text, bonus badge and tag and wires both buttons. It also subscribes to
 * OnGetPurchaseBonus so the badge refreshes; OnDestroy unsubscribes. A successful purchase adds
 * the diamonds and shows a reward view.
 */
using GameUtil;
using IdleXGameData;
using IdleXModel;
using UnityEngine;
using UnityEngine.UI;

using IdleXRoot;
using TMPro;
using GiftClient;
using GiftUnityIAP;
using UnityEngine.Purchasing;

namespace IdleXView
{
	public class IdleXStoreIapItem : MonoBehaviour 
	{
        [SerializeField] private TextMeshProUGUI m_TileText;
        [SerializeField] private Button m_BuyBtn;
        [SerializeField] private Button m_BuySmallBtn;
        [SerializeField] private TextMeshProUGUI m_PriceText;
        [SerializeField] private GameObject m_BonusObj;
        [SerializeField] private Image m_TagImg;
        [SerializeField] private Image m_IconImg;
		
		GiftIAPInfo mCurIapInfo;
		/// <summary>
		/// The number of diamonds granted on success. It is supplied by the caller, not read from
		/// the IAP config.
		/// </summary>
		int mRewardCount;

		public void Init(GiftIAPInfo iapInfo, int count)
		{
			mCurIapInfo = iapInfo;
			mRewardCount = count;
			
			SetItemImage();
			SetItemText();
            SetBonusAndTag();
			m_BuyBtn.onClick.AddListener(BuyBtnListener);
			m_BuySmallBtn.onClick.AddListener (BuyBtnListener);
            IdleXPurchaseManager.Instance.OnGetPurchaseBonus += SetBonusAndTag;
        }

		private void OnDestroy()
		{
            IdleXPurchaseManager.Instance.OnGetPurchaseBonus -= SetBonusAndTag;
		}

		private void SetItemImage()
		{
            // The icon sprite name is built from the pack's sku.
            m_IconImg.sprite = SpriteLoadHelper.LoadSprite("StoreViewAsset", "ix_store_diamond_icon_"+mCurIapInfo.sku);
		}

		private void SetItemText()
		{
			m_TileText.text = NumberUnit.StoreDiamondTextFormat(mRewardCount);
			m_PriceText.text = "$"+mCurIapInfo.price;
		}

		private void SetBonusAndTag()
		{
            // The badge shows only when the pack has a bonus and CanShowPurchaseBonus also agrees.
            // When that check changes, OnGetPurchaseBonus calls this again.
            m_BonusObj.SetActive(mCurIapInfo.have_bonus && IdleXPurchaseManager.CanShowPurchaseBonus());
			if (!string.IsNullOrEmpty(mCurIapInfo.tag))
			{
                m_TagImg.sprite = SpriteLoadHelper.LoadSprite("StoreView", "ix_store_tag_" + mCurIapInfo.tag);
			}
			else 
			{
				// A null or empty tag hides the tag image instead of loading a sprite.
				m_TagImg.gameObject.SetActive (false);	
			}
		}

        private void BuyBtnListener() 
        {
			HQSound.PlaySound("IdleXButtonSound");
			Singleton<EventLogger>.Instance.LogEvent ("diamond_shop",
				"click",
				mCurIapInfo.price.ToString ());

			IdleXPurchaseManager.Instance.Purchase(mCurIapInfo, 
				(result, product) =>
				{
					if (result.Result)
					{
						OnBuySuccess();
					}
					else 
					{
						OnBuyFail();
					}
				}, null);
        }
        
        private void OnBuySuccess() 
        {
            Singleton<IdleXXiBehaviorTrackHelper>.Instance.TrackBuyMarketShop("diamond", mRewardCount);
            // Adds the count given to Init. The bonus flag is only passed to the reward view.
            IdleXUserDataController.Instance.ChangeSuperCash(true, mRewardCount);
            IdleXRewardViewController.ShowGetDiamondRewardView(mRewardCount, m_IconImg.sprite, mCurIapInfo.have_bonus);
        }
        
        private void OnBuyFail() 
        {

        }
	}
}
