/*
 * Shows a rewarded video for a named place and reports the result through a callback taking
 * (reward, played). ShowVideo plays at once when a video is ready. Otherwise it shows a loading
 * view, subscribes to video status updates and starts a 5-second timeout. A ready update calls
 * PlayVideo, which removes the loading state and sets the finish handler. The timeout instead
 * reports (false, false). While the user's music setting is on, music is muted during playback and
 * unmuted when it finishes.
 */
using System;
using GiftVideoAds;
using IdleXGameData;
using IdleXView;
using UnityEngine;

namespace IdleXController
{
	public class IdleXAdsShowController : Singleton<IdleXAdsShowController>
	{
		public bool IsVideoShow;

		private string mShowPlace;

		private Action<bool, bool> mCallback;

		private Action<bool> OnVideoStatusChangedAction;

		private Coroutine mLoadingCoroutine;

		private Transform m_TransParent;

		public void ShowVideo(string showPlace, Action<bool, bool> callback, Transform parent = null)
		{
			mShowPlace = showPlace;
			mCallback = callback;
			m_TransParent = parent;
			IsVideoShow = true;
			if (GiftVideoAdsHelper.Instance.IsVideoReady("global", null, false))
			{
				PlayVideo();
				return;
			}
			ShowLoading();
			// The flag ends false while waiting for a video, so during the loading wait it does
			// not read as showing.
			IsVideoShow = false;
		}

		private void PlayVideo()
		{
			CloseLoading();
			IsVideoShow = true;
			// On finish the callback gets the ad's reward flag with played set to true, and music
			// comes back only if the user has it on.
			GiftVideoAdsHelper.Instance.SetVideoDidFinishHandler(delegate(GiftVideoAdType platform, string id, bool reward)
			{
				if (mCallback != null)
				{
					mCallback(reward, true);
				}
				IsVideoShow = false;
				if (Singleton<IdleXUserDataController>.Instance.GetUserCommonData().IsMusicOn)
				{
					HQSound.setMusicMute(false);
				}
			});
			GiftVideoAdsHelper.Instance.PlayVideo(mShowPlace, "global");
			if (Singleton<IdleXUserDataController>.Instance.GetUserCommonData().IsMusicOn)
			{
				HQSound.setMusicMute(true);
			}
		}

		public bool IsVideoReady()
		{
			return GiftVideoAdsHelper.Instance.IsVideoReady("global", null, false);
		}

		private void ShowLoading()
		{
			GiftVideoAdsHelper.Instance.AddVideoStatusUpdatingObserver(OnVideoStatusChanged);
			IdleXMessageBoxManager.ShowLoadingView();
			// After 5 seconds without a ready video, the observer is removed and the callback
			// receives (false, false), meaning no video was played.
			mLoadingCoroutine = MonoSingleton<IdleXGameDataController>.Instance.StartCoroutine(GameUtil.CoroutineUtil.DelayAction(5f, delegate
			{
				GiftVideoAdsHelper.Instance.RemoveVideoStatusUpdatingObserver(OnVideoStatusChanged);
				IdleXMessageBoxManager.CloseLoadingView();
				IdleXMessageBoxManager.ShowLabelTips("No video available.", m_TransParent, 1f);
				mLoadingCoroutine = null;
				if (mCallback != null)
				{
					mCallback(false, false);
				}
				IsVideoShow = false;
			}));
		}

		private void CloseLoading()
		{
			// The observer is removed first, so later status updates cannot call PlayVideo again
			// for the same request.
			GiftVideoAdsHelper.Instance.RemoveVideoStatusUpdatingObserver(OnVideoStatusChanged);
			if (mLoadingCoroutine != null)
			{
				MonoSingleton<IdleXGameDataController>.Instance.StopCoroutine(mLoadingCoroutine);
			}
			IdleXMessageBoxManager.CloseLoadingView();
		}

		private void OnVideoStatusChanged(string placementKey, bool isReady)
		{
			if (isReady)
			{
				PlayVideo();
			}
			else if (mLoadingCoroutine == null)
			{
				ShowLoading();
			}
		}
	}
}
