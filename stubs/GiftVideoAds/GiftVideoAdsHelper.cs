// Stand-in for GiftVideoAds, the studio's rewarded-video library (no ad network here).
using System;
using System.Collections.Generic;
using StandIns;
using UnityEngine;

namespace GiftVideoAds
{
    /// <summary>
    /// A rewarded video is always ready; a played one reports on the next frame that it was
    /// watched to the end.
    /// </summary>
    public class GiftVideoAdsHelper
    {
        /// <summary>
        /// Test-only: set by a test to make no video ready. Nothing else sets it.
        /// </summary>
        public static bool TestNoVideoReady;

        private static GiftVideoAdsHelper sInstance;

        private Action<GiftVideoAdType, string, bool> mFinishHandler;
        private readonly List<Action<string, bool>> mStatusObservers = new List<Action<string, bool>>();

        public static GiftVideoAdsHelper Instance
        {
            get
            {
                if (sInstance == null)
                {
                    sInstance = new GiftVideoAdsHelper();
                }
                return sInstance;
            }
        }

        /// <summary>
        /// Whether a video can be played for the placement; the other two arguments are not used
        /// by the stand-in.
        /// </summary>
        public bool IsVideoReady(string placementKey, object extra, bool flag)
        {
            return !TestNoVideoReady;
        }

        /// <summary>
        /// The one handler told when a video ends: (network, placement, rewarded).
        /// </summary>
        public void SetVideoDidFinishHandler(Action<GiftVideoAdType, string, bool> handler)
        {
            mFinishHandler = handler;
        }

        /// <summary>
        /// Plays the video; on the next frame the finish handler hears that it was watched
        /// (rewarded), or not rewarded when no video was ready.
        /// </summary>
        public void PlayVideo(string showPlace, string placementKey)
        {
            bool rewarded = !TestNoVideoReady;
            Debug.Log("[GiftVideoAds stand-in] play video: place=" + showPlace + " placement=" + placementKey);
            NextFrame.Run(() =>
            {
                Debug.Log("[GiftVideoAds stand-in] video finished: place=" + showPlace + " rewarded=" + rewarded);
                mFinishHandler?.Invoke(GiftVideoAdType.StandIn, placementKey, rewarded);
            });
        }

        /// <summary>
        /// Observers of (placement, ready); the stand-in's readiness never changes by itself, so
        /// they are kept but not called.
        /// </summary>
        public void AddVideoStatusUpdatingObserver(Action<string, bool> observer)
        {
            mStatusObservers.Add(observer);
        }

        public void RemoveVideoStatusUpdatingObserver(Action<string, bool> observer)
        {
            mStatusObservers.Remove(observer);
        }
    }
}
