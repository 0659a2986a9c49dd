/*
 * Popup that pays out cash earned while the game was closed. Awake sums base and tools income,
 * shows that amount and its double with the offline time, and wires the video button. A rewarded
 * video pays double, while CloseAction pays the normal amount. Both paths log the earning, call
 * InitOfflineTimes, invoke OnCloseView and play a cash animation toward the main view's cash
 * display.
 */
using GameUtil;
using IdleXController;
using IdleXGameData;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace IdleXView
{
    public class IdleXOfflineRewardView : IdleXBasePopupUIView
    {
        [SerializeField] private TextMeshProUGUI m_OfflineIncome;
        [SerializeField] private TextMeshProUGUI m_OfflineVideoIncome;

        [SerializeField] private TextMeshProUGUI m_OfflineTime;

        [SerializeField] private Button m_BtnVideoReward;

        /// <summary>
        /// Computed once in InitView; both payouts use this stored value.
        /// </summary>
        private double mIncomeCash;

        public Action OnCloseView;

        void Awake()
        {
            Singleton<EventLogger>.Instance.LogEvent("dialog_offline_earnings", "action", "show");
            SetUIName("OtherPopupview/IdleXOfflineRewardView");
            InitView();
            InitBtn();
        }

        void InitView()
        {
            mIncomeCash = Singleton<IdleXOfflineTimeController>.Instance.BaseIncome + Singleton<IdleXOfflineTimeController>.Instance.ToolsIncome;
            m_OfflineIncome.text = NumberUnit.MinifyFormat(mIncomeCash);
            m_OfflineVideoIncome.text = NumberUnit.MinifyFormat(mIncomeCash * 2);
            m_OfflineTime.text = NumberUnit.TimeFormat((int)Singleton<IdleXUserDataController>.Instance.GetUserCommonData().GetCurrentBaseData().OfflineTime);
        }

        void InitBtn()
        {
            // 'video_double_showed' is logged only if the button is interactable when Awake runs.
            if (m_BtnVideoReward.interactable)
            {
                Singleton<EventLogger>.Instance.LogEvent("dialog_offline_earnings", "action", "video_double_showed");
            }
            m_BtnVideoReward.onClick.AddListener(() =>
            {
                HQSound.PlaySound("IdleXButtonSound");
                Singleton<EventLogger>.Instance.LogEvent("dialog_offline_earnings", "action", "video_double");
                // Without a reward the callback returns early, so nothing is paid and the popup
                // stays open.
                Singleton<IdleXAdsShowController>.Instance.ShowVideo("OfflineReward", (reward, hasShowed) =>
                {
                    if (!reward)
                    {
                        return;
                    }
                    Singleton<IdleXXiBehaviorTrackHelper>.Instance.TrackBaseEvent("play_ad_offline");
                    Singleton<IdleXXiBehaviorTrackHelper>.Instance.TrackOfflineEarning(mIncomeCash * 2, "ad",
                        (int)Singleton<IdleXUserDataController>.Instance.GetUserCommonData().GetCurrentBaseData().OfflineTime);

                    // The ad path pays twice the stored income and then closes the popup itself.
                    Singleton<IdleXUserDataController>.Instance.ChangeCash(true, mIncomeCash * 2);
                    Singleton<IdleXOfflineTimeController>.Instance.InitOfflineTimes();
                    OnCloseView?.Invoke();
                    IdleXWindowManager.CloseView("OtherPopupview/IdleXOfflineRewardView");

                    // The main view is found by path to reach its cash display. The coins fly
                    // there from the doubled-income text.
                    var mainView = IdleXWindowManager.GetView("MainView/IdleXMainView").transform;
                    CashExplosionAnimController.ExplosionCash(mainView.GetComponentInChildren<IdleXMainCashView>().transform,
                        m_OfflineVideoIncome.transform.position);
                }, transform);
            });
        }

        /// <summary>
        /// Normal collect path: pays the single amount, with the animation starting at the plain
        /// income text.
        /// </summary>
        protected override void CloseAction()
        {
            Singleton<EventLogger>.Instance.LogEvent("dialog_offline_earnings", "action", "collect");
            Singleton<IdleXXiBehaviorTrackHelper>.Instance.TrackOfflineEarning(mIncomeCash, "normal",
               (int)Singleton<IdleXUserDataController>.Instance.GetUserCommonData().GetCurrentBaseData().OfflineTime);
            Singleton<IdleXUserDataController>.Instance.ChangeCash(true, mIncomeCash);
            Singleton<IdleXOfflineTimeController>.Instance.InitOfflineTimes();
            OnCloseView?.Invoke();
            var mainView = IdleXWindowManager.GetView("MainView/IdleXMainView").transform;
            CashExplosionAnimController.ExplosionCash(mainView.GetComponentInChildren<IdleXMainCashView>().transform,
                m_OfflineIncome.transform.position);
        }
    }
}
