/*
 * Shows the barrier in front of a locked floor and moves it through three panels. Lock shows the
 * region cost and build time and takes cash to start. Unlocking runs a countdown with a progress
 * bar and a diamond price that drops with the remaining time; a video cuts the time and diamonds
 * finish it at once. Unlocked offers a button that opens the floor. The remaining wait is saved
 * through ChangeUnlockBarrierWaitTime: ticks write the seconds left, a finished countdown writes
 * -1 and claiming writes -2. CurBarrierIndex selects the RegionDataList entry and must be set
 * before any Show method is called.
 */
using GameUtil;
using IdleXController;
using IdleXGameData;
using IdleXModel;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace IdleXView
{
    public class IdleXWorkerBarrierView : MonoBehaviour
    {
        [HideInInspector]
        public int CurBarrierIndex;

        [SerializeField]
        private GameObject m_LockObj;
        [SerializeField]
        private GameObject m_UnlockingObj;
        [SerializeField]
        private GameObject m_UnlockedObj;
        [SerializeField]
        private CountDownUtil m_CountDown;

        [Header("Lock")]
        [SerializeField]
        private TextMeshProUGUI m_LockPriceText;
        [SerializeField]
        private TextMeshProUGUI m_LockTimeText;
        [SerializeField]
        private Button m_ReadyUnlockBtn;
        [SerializeField]
        private Image m_ReadyUnlockImg;

        [Header("Unlocking")]
        [SerializeField]
        private Transform m_ProgressTra;
        [SerializeField]
        private TextMeshProUGUI m_TimeCountDownText;
        [SerializeField]
        private TextMeshProUGUI m_DiamondNumText;
        [SerializeField]
        private Button m_VideoBtn;
        [SerializeField]
        private Button m_DiamondBtn;

        [Header("Unlocked")]
        [SerializeField]
        private Button m_UnlockBtn;
        
        private int mUnlockDiamondNum;
        
        private void Start()
        {
            Singleton<IdleXOfflineTimeController>.Instance.OnRegionTimeChange += OnRegionTimeChange;
            Singleton<IdleXUserDataController>.Instance.OnCashChanged += SetLockIconStatu;
            // Called once right away so that offline time already recorded is applied.
            OnRegionTimeChange();
        }

        private void OnDestroy()
        {
            Singleton<IdleXOfflineTimeController>.Instance.OnRegionTimeChange -= OnRegionTimeChange;
            Singleton<IdleXUserDataController>.Instance.OnCashChanged -= SetLockIconStatu;
        }

        private void OnRegionTimeChange()
        {
            if(m_CountDown != null)
            {
                long remainTime = m_CountDown.GetRemainTime();
                // Offline time is subtracted and the result is clamped at 0; for example, 600 s
                // left with 900 s offline leaves 0.
                remainTime -= Singleton<IdleXOfflineTimeController>.Instance.CurentIndexOfflineTime;
                m_CountDown.SetRemainTime(remainTime > 0 ? remainTime : 0);
            }
        }

        public void ShowLock()
        {
            m_LockObj.SetActive(true);
            m_UnlockingObj.SetActive(false);
            m_UnlockedObj.SetActive(false);

            SetLockIconStatu();
            
            IdleXRegionData curRegionData =
                MonoSingleton<IdleXGameDataController>.Instance.GetGameData().RegionDataList[CurBarrierIndex];
            m_LockPriceText.text = NumberUnit.MinifyFormat(curRegionData.Cost);
            m_LockTimeText.text = NumberUnit.TimeFormat(curRegionData.BuildTime);
            m_ReadyUnlockBtn.onClick.AddListener(() =>
            {
                HQSound.PlaySound("IdleXButtonSound");
                // The check is strict, so cash exactly equal to the cost is enough.
                if (curRegionData.Cost > Singleton<IdleXUserDataController>.Instance.GetUserCommonData()
                                                                           .GetCurrentCash())
                {
                    IdleXMessageBoxManager.ShowLabelTips("No enough cash", transform);
                }
                else
                {
                    Singleton<IdleXUserDataController>.Instance.ChangeCash(false, curRegionData.Cost);
                    ShowUnlocking();
                }
            });
        }
        
        public void ShowUnlocking()
        {
            Singleton<EventLogger>.Instance.LogEvent("new_product_wait", "action", "show");
            
            m_LockObj.SetActive(false);
            m_UnlockingObj.SetActive(true);
            m_UnlockedObj.SetActive(false);

            // A saved value of 0 or more resumes that countdown; -1, -2 or any lower value
            // restarts from the full BuildTime.
            if (Singleton<IdleXUserDataController>.Instance.GetUserData().WorkerDataModle.UnlockWaitTime > -1)
            {
                SetProgress(Singleton<IdleXUserDataController>.Instance.GetUserData().WorkerDataModle.UnlockWaitTime);
                SetCountDown(Singleton<IdleXUserDataController>.Instance.GetUserData().WorkerDataModle.UnlockWaitTime);
                RefreshDiamondNum(Singleton<IdleXUserDataController>.Instance.GetUserData().WorkerDataModle.UnlockWaitTime);
                m_TimeCountDownText.text = NumberUnit.TimeFormat(Singleton<IdleXUserDataController>.Instance
                                                                                                  .GetUserData()
                                                                                                  .WorkerDataModle
                                                                                                  .UnlockWaitTime);
            }
            else
            {
                var buildTime = MonoSingleton<IdleXGameDataController>.Instance.GetGameData().RegionDataList[CurBarrierIndex].BuildTime;
                SetProgress(buildTime);
                SetCountDown(buildTime);
                RefreshDiamondNum(buildTime);
                m_TimeCountDownText.text = NumberUnit.TimeFormat(buildTime);
            }
            
            m_VideoBtn.onClick.AddListener(() =>
            {
                HQSound.PlaySound("IdleXButtonSound");
                Singleton<EventLogger>.Instance.LogEvent("new_product_wait", "action", "video_click");
                Singleton<IdleXAdsShowController>.Instance.ShowVideo("UnlockBarrier", (reward, hasShowed) =>
                {
                    if (!reward)
                    {
                        return;
                    }
                    Singleton<IdleXXiBehaviorTrackHelper>.Instance.TrackBaseEvent("play_ad_unlockproduct");

                    Singleton<IdleXUserDataController>.Instance.GetUserData().WorkerDataModle.UnlockWatchedADNum++;
                    
                    int oldTime = Singleton<IdleXUserDataController>.Instance.GetUserData().WorkerDataModle.UnlockWaitTime;
                    int reduceTime = MonoSingleton<IdleXGameDataController>.Instance.GetGameData().RegionDataList[CurBarrierIndex].ReducePerVideo;
                    // This starts from the saved wait, which SetCountDownUi keeps updated; for
                    // example, 300 − 120 gives 180, and 100 − 120 is clamped to 0.
                    m_CountDown.SetRemainTime(oldTime - reduceTime >= 0 ? oldTime - reduceTime : 0);
                    
                    // The tracked duration assumes every watched video removed the full
                    // ReducePerVideo.
                    Singleton<IdleXXiBehaviorTrackHelper>.Instance.TrackNewProductFinish(MonoSingleton<IdleXGameDataController>.Instance.GetGameData().RegionDataList[CurBarrierIndex].BuildTime - Singleton<IdleXUserDataController>.Instance.GetUserData().WorkerDataModle.UnlockWatchedADNum * reduceTime, 0, Singleton<IdleXUserDataController>.Instance.GetUserData().WorkerDataModle.UnlockWatchedADNum);
                }, IdleXWindowManager.GetWindow(EWindowLayers.kViewLayer).transform);
            });
            
            m_DiamondBtn.onClick.AddListener(() =>
            {
                HQSound.PlaySound("IdleXButtonSound");
                Singleton<EventLogger>.Instance.LogEvent("new_product_wait", "action", "diamond_click");
                // mUnlockDiamondNum is refreshed on every tick, so the price checked here is the
                // one currently shown.
                if (Singleton<IdleXUserDataController>.Instance.GetUserCommonData().SuperCash
                 >= mUnlockDiamondNum)
                {
                    IdleXUnlockConfirmView unlockConfirmView =
                        IdleXWindowManager.ShowGamePopupView("OtherPopupview/IdleXUnlockConfirmView")
                                          .GetComponent<IdleXUnlockConfirmView>();
                    unlockConfirmView.Init(NumberUnit.MinifyFormat(mUnlockDiamondNum));
                    // The price is read when the player confirms, so it may be lower than the
                    // price shown when the popup opened.
                    unlockConfirmView.OnUnlock = () =>
                    {
                        Singleton<IdleXXiBehaviorTrackHelper>.Instance.TrackNewProductFinish(MonoSingleton<IdleXGameDataController>.Instance.GetGameData().RegionDataList[CurBarrierIndex].BuildTime - (int)m_CountDown.GetRemainTime() - Singleton<IdleXUserDataController>.Instance.GetUserData().WorkerDataModle.UnlockWatchedADNum * MonoSingleton<IdleXGameDataController>.Instance.GetGameData().RegionDataList[CurBarrierIndex].ReducePerVideo, mUnlockDiamondNum, Singleton<IdleXUserDataController>.Instance.GetUserData().WorkerDataModle.UnlockWatchedADNum);
                        Singleton<IdleXUserDataController>.Instance
                                                          .ChangeSuperCash(false, mUnlockDiamondNum);
                        // Finishes at once without waiting for the countdown to reach zero.
                        OnCountDownFinish();
                        unlockConfirmView.ExitView();
                    };
                }
                else
                {
                    IdleXWindowManager.ShowPopupView("StoreView/IdleXNoDiamondsView");
                }
            });
        }

        private void SetLockIconStatu()
        {
            IdleXRegionData curRegionData =
                MonoSingleton<IdleXGameDataController>.Instance.GetGameData().RegionDataList[CurBarrierIndex];

            bool canAfford = curRegionData.Cost <= Singleton<IdleXUserDataController>.Instance.GetUserCommonData().GetCurrentCash();
            string iconName = canAfford ? "ix_lock_icon_normal" : "ix_lock_icon_disable";
            m_ReadyUnlockImg.GetComponent<Image>().sprite = SpriteLoadHelper.LoadSprite("GameView", iconName);
        }

        private void SetProgress(int unlockTime)
        {
            int buildTime = MonoSingleton<IdleXGameDataController>.Instance.GetGameData().RegionDataList[CurBarrierIndex].BuildTime;
            // The bar's width is the remaining time divided by BuildTime, so it shrinks from 1 to
            // 0; for example, 300 s of 1200 gives 0.25.
            m_ProgressTra.localScale = new Vector3((float)unlockTime / buildTime, 1f, 1f);
        }

        private void SetCountDown(int unlockTime)
        {
            m_CountDown.OnCountDown += SetCountDownUi;
            m_CountDown.OnCountDownFinish += OnCountDownFinish;
            // Each call adds another pair of handlers to the countdown.
            m_CountDown.StartCountDown(unlockTime);
        }

        private void OnCountDownFinish()
        {
            ShowUnlocked();
            // -1 means the wait is over but the floor has not been claimed yet.
            Singleton<IdleXUserDataController>.Instance.ChangeUnlockBarrierWaitTime(-1);
        }
        
        private void SetCountDownUi(long unlockTime)
        {
            SetProgress((int)unlockTime);
            RefreshDiamondNum((int)unlockTime);
            m_TimeCountDownText.text = NumberUnit.TimeFormat((int)unlockTime);
            // The remaining seconds are saved on every tick, which lets ShowUnlocking and the
            // video reward resume from them.
            Singleton<IdleXUserDataController>.Instance.ChangeUnlockBarrierWaitTime((int)unlockTime);
        }
        
        private void RefreshDiamondNum(int unlockTime)
        {
            mUnlockDiamondNum = GetCurUnlockDiamondNum(unlockTime);
            m_DiamondNumText.text = NumberUnit.MinifyFormat(mUnlockDiamondNum);
        }

        private int GetCurUnlockDiamondNum(int time)
        {
            // Computes floor(0.09 × t^0.79); for example, t = 1000 gives 1000^0.79 ≈ 234.4, times
            // 0.09 ≈ 21.1, so the price is 21 diamonds, and t = 0 costs 0.
            return (int)Mathf.Floor(Mathf.Max(0, (0.09f * Mathf.Pow(time, 0.79f))));
        }
        
        public void ShowUnlocked()
        {
            m_LockObj.SetActive(false);
            m_UnlockingObj.SetActive(false);
            m_UnlockedObj.SetActive(true);
            
            m_UnlockBtn.onClick.AddListener(() =>
            {
                HQSound.PlaySound("IdleXButtonSound");
                Singleton<EventLogger>.Instance.LogEvent("new_product", "action", "unlock");
          
                // Hides the barrier, then marks the unlock as claimed with -2 and increases the
                // unlock count by one.
                gameObject.SetActive(false);
                Singleton<IdleXUserDataController>.Instance.ChangeUnlockBarrierWaitTime(-2);
                Singleton<IdleXUserDataController>.Instance.ChangeUnlockBarrierCount(1);
            });
        }
    }
}
