/*
 * Watches the application lifecycle for the main scene. A recorded pause followed by regaining
 * focus re-runs tracking setup and the offline-time steps, ending with the offline reward popup.
 * The Escape key opens the exit confirmation popup.
 */
using GameUtil;
using IdleXController;
using IdleXGameData;
using IdleXRoot;
using UnityEngine;

namespace IdleXView
{
    public class IdleXMainView : MonoBehaviour
    {
        private bool hasPause = false;

        private void OnApplicationFocus(bool focusStatus)
        {
            if (hasPause == true && focusStatus == true)
            {
                Singleton<IdleXXiBehaviorTrackHelper>.Instance.Init();
                Singleton<IdleXOfflineTimeController>.Instance.InitOfflineTime();
                Singleton<IdleXOfflineTimeController>.Instance.InitCurrentIndexOfflineTime();
                Singleton<IdleXOfflineTimeController>.Instance.ProcessToolsTime();
                Singleton<IdleXOfflineTimeController>.Instance.ProcessManagerEffectTime();
                Singleton<IdleXOfflineTimeController>.Instance.ProcessBoostTime();
                Singleton<IdleXOfflineTimeController>.Instance.ProcessRegionTime();
                Singleton<IdleXOfflineTimeController>.Instance.ShowOfflineReward(null);
            }
        }

        private void OnApplicationPause(bool pauseStatus)
        {
            // Pauses while a video ad is showing or a purchase is in progress leave hasPause
            // unchanged, so coming back from them skips the offline processing.
            if (Singleton<IdleXAdsShowController>.Instance.IsVideoShow)
            {
                return;
            }
            if (Singleton<IdleXPurchaseManager>.Instance.IsPurchasing)
            {
                return;
            }
            hasPause = pauseStatus;
        }

        private void Update()
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                IdleXWindowManager.ShowPopupView("OtherPopupview/IdleXComfirExitGameView");
            }

        }
    }
}
