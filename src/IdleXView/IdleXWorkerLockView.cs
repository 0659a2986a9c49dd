/*
 * Shows the locked panel for one floor's worker and lets the player buy that worker with cash, or
 * with super cash through a confirm popup. SetUnlockUi does a one-time setup: it loads the button
 * sprites, reads the price from game data, fills the text and subscribes to the user-data
 * controller's cash events so the buttons follow the balance. A purchase runs UnlockSuccess, which
 * marks guide states and appends the worker to user data. It then plays a tween that slides the
 * panel away and, at the tween's end, broadcasts guide messages and invokes OnUnlockSuccess.
 * CurFloorIndex must be set before SetUnlockUi, because the price, goods name and guide keys are
 * all chosen by it.
 */
using IdleXModel;
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;
using IdleXGameData;
using GameUtil;

namespace IdleXView
{
	public class IdleXWorkerLockView : MonoBehaviour
	{
		/// <summary>
		/// Indexes the game data's WorkerDataList and the goods lookups; it is hidden from the
		/// inspector, so code has to assign it before SetUnlockUi runs.
		/// </summary>
		[HideInInspector]
		public int CurFloorIndex;

		[SerializeField]
		private GameObject m_UnlockBtnsObj;
		[SerializeField]
		private Button m_UnlockWithCashBtn;
		[SerializeField]
		private Button m_UnlocWithSuperCashkBtn;
		[SerializeField]
		private TextMeshProUGUI m_UnlockWithCashNumText;
		[SerializeField]
		private TextMeshProUGUI m_UnlockWithSuperCashNumText;
		[SerializeField]
		private TextMeshProUGUI m_GoodsTypeText;
		[SerializeField]
		private Image m_GoodsImg;

		/// <summary>
		/// Both sprites stay null until SetUnlockUi loads them, so OnCashChanged is only meaningful
		/// after setup.
		/// </summary>
		private Sprite m_CashNormalBtnSprite;
		private Sprite m_CashDisableBtnSprite;

		/// <summary>
		/// Read once in SetUnlockUi and not refreshed later; the super cash price is derived from
		/// it.
		/// </summary>
		private double mUnlockCashNum;
		private int mUnlockSuperCashNum;
		/// <summary>
		/// Guards against a second setup and tells OnDestroy whether there are event subscriptions
		/// to remove.
		/// </summary>
		private bool mHadInit = false;

		/// <summary>
		/// Invoked from the tween's final callback, after the guide broadcasts, so handlers run
		/// once the panel has slid off.
		/// </summary>
		public Action OnUnlockSuccess;

		/// <summary>
		/// Created only for floor 0 by InitGuide, and set back to null after it is marked complete.
		/// </summary>
		private IdleXGuideIcon m_GuideIcon;

		/// <summary>
		/// When canShowUnlockBtn is false nothing is loaded or subscribed, mHadInit stays false,
		/// and the buttons never get listeners. A panel already set up is left as it is.
		/// </summary>
		public void SetUnlockUi(bool canShowUnlockBtn)
		{
			if (!canShowUnlockBtn || mHadInit)
			{
				return;
			}
			m_CashNormalBtnSprite = SpriteLoadHelper.LoadSprite("GameView", "ix_worker_unlock_cash_btn");
			m_CashDisableBtnSprite = SpriteLoadHelper.LoadSprite("GameView", "ix_unlock_disable_btn");
			mHadInit = true;
			m_UnlockBtnsObj.SetActive(true);
			// Floors 0 and 1 offer cash only, so the cash button is recentred at x = 0 with its y
			// kept.
			if (CurFloorIndex == 0 || CurFloorIndex == 1)
			{
				m_UnlocWithSuperCashkBtn.gameObject.SetActive(false);
				m_UnlockWithCashBtn.transform.localPosition = new Vector2(0f, m_UnlockWithCashBtn.transform.localPosition.y);
			}
			if (CurFloorIndex == 0)
			{
				InitGuide();
			}
			// Listeners are added once per panel, so each purchase fires once.
			m_UnlockWithCashBtn.onClick.AddListener(UnlockBtnWithCashListener);
			m_UnlocWithSuperCashkBtn.onClick.AddListener(UnlockBtnWithSuperCashListener);
			// Entry [0] of the floor's worker list supplies the price through its UpgradeCost;
			// UnlockSuccess appends that same entry to user data.
			mUnlockCashNum = MonoSingleton<IdleXGameDataController>.Instance.GetGameData().WorkerDataList[CurFloorIndex][0].UpgradeCost;
			RefreshUiText();
			OnCashChanged();
			RefreshSuperCashNum();
			// Both handlers are removed in OnDestroy; the cash one is also removed earlier, in
			// UnlockSuccess.
			Singleton<IdleXUserDataController>.Instance.OnCashChanged += OnCashChanged;
			Singleton<IdleXUserDataController>.Instance.OnIdleCashChanged += RefreshSuperCashNum;
		}

		private void OnDestroy()
		{
			if (mHadInit)
			{
				Singleton<IdleXUserDataController>.Instance.OnIdleCashChanged -= RefreshSuperCashNum;
				Singleton<IdleXUserDataController>.Instance.OnCashChanged -= OnCashChanged;
			}
		}

		private void OnCashChanged()
		{
			// The comparison is inclusive: with 500 cash and a price of 500, the button is enabled
			// and shows the normal sprite.
			bool canAfford = Singleton<IdleXUserDataController>.Instance.GetUserCommonData().GetCurrentCash() >= mUnlockCashNum;
			m_UnlockWithCashBtn.interactable = canAfford;
			m_UnlockWithCashBtn.GetComponent<Image>().sprite = (canAfford ? m_CashNormalBtnSprite : m_CashDisableBtnSprite);
		}

		private void RefreshUiText()
		{
			m_UnlockWithCashNumText.text = NumberUnit.MinifyFormat(mUnlockCashNum);
			m_GoodsTypeText.text = Singleton<IdleXGoodsManager>.Instance.GetGoodsName(CurFloorIndex);
			m_GoodsImg.sprite = Singleton<IdleXGoodsManager>.Instance.GetGoodsImgSprite(CurFloorIndex);
		}

		private void RefreshSuperCashNum()
		{
			// The super cash price is recomputed from the cash price with factor 1.0. The button
			// is hidden when that price reaches 10000 or on floors 0 and 1: a price of 9999 shows
			// it, 10000 hides it. When shown, the cash button moves to x = 149 to sit beside it.
			mUnlockSuperCashNum = IdleXGameDataCalculater.SuperCostsForTierUnlock(1.0, mUnlockCashNum);
			if (mUnlockSuperCashNum >= 10000 || CurFloorIndex == 0 || CurFloorIndex == 1)
			{
				m_UnlocWithSuperCashkBtn.gameObject.SetActive(false);
				m_UnlockWithCashBtn.transform.localPosition = new Vector2(0f, m_UnlockWithCashBtn.transform.localPosition.y);
			}
			else
			{
				m_UnlocWithSuperCashkBtn.gameObject.SetActive(true);
				m_UnlockWithCashBtn.transform.localPosition = new Vector2(149f, m_UnlockWithCashBtn.transform.localPosition.y);
				m_UnlockWithSuperCashNumText.text = NumberUnit.StoreDiamondTextFormat(mUnlockSuperCashNum);
			}
		}

		private void UnlockBtnWithCashListener()
		{
			HQSound.PlaySound("IdleXButtonSound", false);
			// The balance is checked again at click time; if it is short, only the sound plays.
			double currentCash = Singleton<IdleXUserDataController>.Instance.GetUserCommonData().GetCurrentCash();
			if (currentCash >= mUnlockCashNum)
			{
				Singleton<EventLogger>.Instance.LogEvent("new_business", "ways", "cash");
				Singleton<IdleXXiBehaviorTrackHelper>.Instance.TrackNewBusiness("cash", mUnlockCashNum);
				// The cash is charged before UnlockSuccess runs, so its prestige check on floor 4
				// sees the balance after this purchase.
				Singleton<IdleXUserDataController>.Instance.ChangeCash(false, mUnlockCashNum);
				UnlockSuccess();
			}
		}

		private void UnlockBtnWithSuperCashListener()
		{
			HQSound.PlaySound("IdleXButtonSound", false);
			int superCash = Singleton<IdleXUserDataController>.Instance.GetUserCommonData().SuperCash;
			// The balance is checked when the button is clicked, not when the player confirms. The
			// charge and the unlock happen only inside OnUnlock, so closing the popup without
			// confirming costs nothing.
			if (superCash >= mUnlockSuperCashNum)
			{
				IdleXUnlockConfirmView confirmView = IdleXWindowManager.ShowGamePopupView("OtherPopupview/IdleXUnlockConfirmView", true).GetComponent<IdleXUnlockConfirmView>();
				confirmView.Init(NumberUnit.MinifyFormat(mUnlockSuperCashNum));
				confirmView.OnUnlock = delegate
				{
					Singleton<EventLogger>.Instance.LogEvent("new_business", "ways", "diamonds");
					Singleton<IdleXXiBehaviorTrackHelper>.Instance.TrackNewBusiness("diamonds", mUnlockSuperCashNum);
					Singleton<IdleXUserDataController>.Instance.ChangeSuperCash(false, mUnlockSuperCashNum);
					UnlockSuccess();
					confirmView.ExitView();
				};
			}
			else
			{
				IdleXWindowManager.ShowPopupView("StoreView/IdleXNoDiamondsView");
			}
		}

		private void UnlockSuccess()
		{
			// Completes and drops the floor 0 guide icon, so it disappears with the purchase.
			if (m_GuideIcon != null)
			{
				m_GuideIcon.SetComplete();
				m_GuideIcon = null;
			}
			// Both buttons are disabled first, and cash changes no longer turn the cash button on,
			// so a second click during the animation cannot buy this floor again.
			m_UnlockWithCashBtn.interactable = false;
			m_UnlocWithSuperCashkBtn.interactable = false;
			Singleton<IdleXUserDataController>.Instance.OnCashChanged -= OnCashChanged;
			// These flags are captured by the tween callback, so the guide messages decided here
			// are broadcast only when the animation ends.
			bool sendUnlockPrestigeMessage = false;
			bool sendUnlockOnceMessage = false;
			// On floors 1 to 4, the per-save guide key is marked complete every time. The
			// once-message is flagged only if the common once-key was not already complete, and
			// that key is completed here.
			if (CurFloorIndex == 1)
			{
				Singleton<IdleXUserDataController>.Instance.GetUserData().GuideDataModel.SetGuidState("IDLEX_GUIDE_KEY_FIRST_WORKER_UNLOCK_TO_TWO", IdleXModel.GuideState.Complete);
				if (Singleton<IdleXUserDataController>.Instance.GetUserCommonData().GuideOnceDataModel.GetGuidState("IDLEX_GUIDE_ONCE_KEY_FIRST_WORKER_UNLOCK_TO_TWO") != IdleXModel.GuideState.Complete)
				{
					Singleton<IdleXUserDataController>.Instance.GetUserCommonData().GuideOnceDataModel.SetGuidState("IDLEX_GUIDE_ONCE_KEY_FIRST_WORKER_UNLOCK_TO_TWO", IdleXModel.GuideState.Complete);
					sendUnlockOnceMessage = true;
				}
			}
			else if (CurFloorIndex == 2)
			{
				Singleton<IdleXUserDataController>.Instance.GetUserData().GuideDataModel.SetGuidState("IDLEX_GUIDE_KEY_FIRST_WORKER_UNLOCK_TO_THREE", IdleXModel.GuideState.Complete);
				if (Singleton<IdleXUserDataController>.Instance.GetUserCommonData().GuideOnceDataModel.GetGuidState("IDLEX_GUIDE_ONCE_KEY_FIRST_WORKER_UNLOCK_TO_THREE") != IdleXModel.GuideState.Complete)
				{
					Singleton<IdleXUserDataController>.Instance.GetUserCommonData().GuideOnceDataModel.SetGuidState("IDLEX_GUIDE_ONCE_KEY_FIRST_WORKER_UNLOCK_TO_THREE", IdleXModel.GuideState.Complete);
					sendUnlockOnceMessage = true;
				}
			}
			else if (CurFloorIndex == 3)
			{
				Singleton<IdleXUserDataController>.Instance.GetUserData().GuideDataModel.SetGuidState("IDLEX_GUIDE_KEY_FIRST_WORKER_UNLOCK_TO_FOUR", IdleXModel.GuideState.Complete);
				if (Singleton<IdleXUserDataController>.Instance.GetUserCommonData().GuideOnceDataModel.GetGuidState("IDLEX_GUIDE_ONCE_KEY_FIRST_WORKER_UNLOCK_TO_FOUR") != IdleXModel.GuideState.Complete)
				{
					Singleton<IdleXUserDataController>.Instance.GetUserCommonData().GuideOnceDataModel.SetGuidState("IDLEX_GUIDE_ONCE_KEY_FIRST_WORKER_UNLOCK_TO_FOUR", IdleXModel.GuideState.Complete);
					sendUnlockOnceMessage = true;
				}
			}
			else if (CurFloorIndex == 4)
			{
				Singleton<IdleXUserDataController>.Instance.GetUserData().GuideDataModel.SetGuidState("IDLEX_GUIDE_KEY_FIRST_WORKER_UNLOCK_TO_FIVE", IdleXModel.GuideState.Complete);
				if (Singleton<IdleXUserDataController>.Instance.GetUserCommonData().GuideOnceDataModel.GetGuidState("IDLEX_GUIDE_ONCE_KEY_FIRST_WORKER_UNLOCK_TO_FIVE") != IdleXModel.GuideState.Complete)
				{
					Singleton<IdleXUserDataController>.Instance.GetUserCommonData().GuideOnceDataModel.SetGuidState("IDLEX_GUIDE_ONCE_KEY_FIRST_WORKER_UNLOCK_TO_FIVE", IdleXModel.GuideState.Complete);
					sendUnlockOnceMessage = true;
				}
				// Checked only while the prestige guide key is incomplete. The current cash is
				// compared with the unlock cost of the next prestige level for the current index,
				// and if it is enough the key is completed and a broadcast is flagged.
				if (Singleton<IdleXUserDataController>.Instance.GetUserData().GuideDataModel.GetGuidState("IDLEX_GUIDE_KEY_UNLOCK_PRESTIGE") != IdleXModel.GuideState.Complete)
				{
					int currentIndex = Singleton<IdleXUserDataController>.Instance.GetUserCommonData().CurrentIndex;
					int prestigeLevel = Singleton<IdleXUserDataController>.Instance.GetUserCommonData().BaseDataList[currentIndex].PrestigeLevel;
					IdleXModel.IdleXFactorData prestigeData = MonoSingleton<IdleXGameDataController>.Instance.GetIdleXFactorData(currentIndex, prestigeLevel + 1);
					if (Singleton<IdleXUserDataController>.Instance.GetUserCommonData().GetCurrentCash() >= prestigeData.UnlockCost)
					{
						Singleton<IdleXUserDataController>.Instance.GetUserData().GuideDataModel.SetGuidState("IDLEX_GUIDE_KEY_UNLOCK_PRESTIGE", IdleXModel.GuideState.Complete);
						sendUnlockPrestigeMessage = true;
					}
				}
			}
			// Adds one entry to the worker list and one 0.0 entry to the stored cash list, paired
			// by their order.
			Singleton<IdleXUserDataController>.Instance.GetUserData().WorkerDataModle.WorkerDataList.Add(MonoSingleton<IdleXGameDataController>.Instance.GetGameData().WorkerDataList[CurFloorIndex][0]);
			Singleton<IdleXUserDataController>.Instance.GetUserData().WorkerDataModle.WorkerStoreCashList.Add(0.0);
			// Timeline: scale the buttons to 1.2 over 0.3 s, shrink them to zero over 0.5 s, wait
			// 0.5 s, then slide the panel to local x = 1080 over 1 s. The callback therefore fires
			// about 2.3 s after the purchase.
			DOTween.Sequence().Append(m_UnlockBtnsObj.transform.DOScale(new Vector3(1.2f, 1.2f, 1.2f), 0.3f).SetEase(Ease.InOutCubic)).Append(m_UnlockBtnsObj.transform.DOScale(Vector3.zero, 0.5f).SetEase(Ease.InCubic))
				.AppendInterval(0.5f)
				.Append(base.transform.DOLocalMoveX(1080f, 1f).SetEase(Ease.OutQuart))
				.AppendCallback(delegate
				{
					if (CurFloorIndex == 1)
					{
						Messenger.Broadcast("IDLEX_GUIDE_KEY_WORKER_FIRST_UNLOCK_TO_TWO");
						if (sendUnlockOnceMessage)
						{
							Messenger.Broadcast("IDLEX_GUIDE_ONCE_KEY_WORKER_FIRST_UNLOCK_TO_TWO");
						}
					}
					else if (CurFloorIndex == 2)
					{
						Messenger.Broadcast("IDLEX_GUIDE_KEY_WORKER_FIRST_UNLOCK_TO_THREE");
						if (sendUnlockOnceMessage)
						{
							Messenger.Broadcast("IDLEX_GUIDE_ONCE_KEY_WORKER_FIRST_UNLOCK_TO_THREE");
						}
					}
					else if (CurFloorIndex == 3)
					{
						Messenger.Broadcast("IDLEX_GUIDE_KEY_WORKER_FIRST_UNLOCK_TO_FOUR");
						if (sendUnlockOnceMessage)
						{
							Messenger.Broadcast("IDLEX_GUIDE_ONCE_KEY_WORKER_FIRST_UNLOCK_TO_FOUR");
						}
						// On floor 3, the rate-us popup is shown only while its once-key is
						// incomplete, and the key is completed right after showing it.
						if (Singleton<IdleXUserDataController>.Instance.GetUserCommonData().GuideOnceDataModel.GetGuidState("IDLEX_GUIDE_ONCE_KEY_FIRST_SHOW_RATEUS") != IdleXModel.GuideState.Complete)
						{
							IdleXWindowManager.ShowPopupView("OtherPopupview/IdleXRateUsView");
							Singleton<IdleXUserDataController>.Instance.GetUserCommonData().GuideOnceDataModel.SetGuidState("IDLEX_GUIDE_ONCE_KEY_FIRST_SHOW_RATEUS", IdleXModel.GuideState.Complete);
						}
					}
					else if (CurFloorIndex == 4)
					{
						Messenger.Broadcast("IDLEX_GUIDE_KEY_WORKER_FIRST_UNLOCK_TO_FIVE");
						if (sendUnlockOnceMessage)
						{
							Messenger.Broadcast("IDLEX_GUIDE_ONCE_KEY_WORKER_FIRST_UNLOCK_TO_FIVE");
						}
						if (sendUnlockPrestigeMessage)
						{
							Messenger.Broadcast("IDLEX_GUIDE_KEY_UNLOCK_PRESTIGE");
						}
					}
					if (OnUnlockSuccess != null)
					{
						OnUnlockSuccess();
					}
				});
			// Runs immediately rather than after the tween, passing the one-based count: floor
			// index 2 reports 3.
			Singleton<IdleXUserDataController>.Instance.WorkerUnlocked(CurFloorIndex + 1);
			// Concatenating string.Empty with the int produces its decimal text, for example "3".
			Singleton<EventLogger>.Instance.LogEvent("business_amount", "business", string.Empty + (CurFloorIndex + 1));
			Singleton<EventLogger>.Instance.LogEvent("new_business", "action", "unlock");
		}

		private void InitGuide()
		{
			// NotStart is moved to Guiding and falls through to create the icon. Guiding creates
			// the icon pointing at the cash button and parents it to this panel. Any other state
			// creates no icon.
			switch (Singleton<IdleXUserDataController>.Instance.GetUserData().GuideDataModel.GetGuidState("IDLEX_GUIDE_KEY_FIRST_UNLOCK_WORKER"))
			{
			case IdleXModel.GuideState.NotStart:
				Singleton<IdleXUserDataController>.Instance.GetUserData().GuideDataModel.SetGuidState("IDLEX_GUIDE_KEY_FIRST_UNLOCK_WORKER", IdleXModel.GuideState.Guiding);
				goto case IdleXModel.GuideState.Guiding;
			case IdleXModel.GuideState.Guiding:
				m_GuideIcon = UnityEngine.Object.Instantiate(AssetUtils.GetPrefabView("GuideView/IdleXGuideIcon", true)).GetComponent<IdleXGuideIcon>();
				m_GuideIcon.Init("IDLEX_GUIDE_KEY_FIRST_UNLOCK_WORKER", m_UnlockWithCashBtn.GetComponent<RectTransform>(), false, default(Vector3));
				m_GuideIcon.transform.SetParent(base.transform);
				break;
			}
		}
	}
}
