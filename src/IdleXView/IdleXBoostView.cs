/*
 * Popup where the player watches a rewarded video to add boost time, shown as progress toward a
 * cap. Start builds the texts and divider lines, subscribes to the current base's boost event, and
 * then draws the state. UpdateProgress redraws whenever that base reports its remaining time.
 * OnWatchClick adds time to one base or to a whole area after a rewarded video. OnDestroy removes
 * the subscription made in InitData.
 */
using IdleXController;
using IdleXGameData;
using IdleXModel;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace IdleXView
{
    public class IdleXBoostView : IdleXBasePopupUIView
    {
        [SerializeField] private GameObject m_ObjAwardinfo;
        [SerializeField] private GameObject m_ObjProgressInfo;
        [SerializeField] private Button m_BtnWatch;
        [SerializeField] private Slider m_SliderCurrentProgress;
        [SerializeField] private Slider m_SliderWillProgress;
        [SerializeField] private TextMeshProUGUI m_TxtProgress;
        [SerializeField] private TextMeshProUGUI m_TxtTitle;
        [SerializeField] private TextMeshProUGUI m_TxtIncomeRateWatching;
        [SerializeField] private TextMeshProUGUI m_TxtIncomeRateWatched;
        [SerializeField] private TextMeshProUGUI m_TxtOnceBoostTimeWatching;
        [SerializeField] private TextMeshProUGUI m_TxtOnceBoostTimeWatched;
        [SerializeField] private HorizontalLayoutGroup m_HorizontalLayoutGroupLine;
        [SerializeField] private GameObject m_ObjLinePrefab;

        public Action AfterCloseBoostView;

        /// <summary>
        /// Boost cap in seconds: 8*60*60*4 = 115200, which is 32 hours. Both sliders are normalized
        /// against it.
        /// </summary>
        const int MAX_BOOST_TIME = 8 * 60 * 60 * 4;
        /// <summary>
        /// Seconds added per watched video: 14400, displayed as 4h.
        /// </summary>
        const int ONECE_BOOST_TIME = 4 * 60 * 60;
        private IdleXBaseData mIdleXBaseData;

        private bool mHasRemainTime;

        void Awake()
        {
            SetUIName("BoostView/IdleXBoostView");
        }

        void Start()
        {
            Singleton<EventLogger>.Instance.LogEvent("dialog_adboost", "action", "use");
            InitView();
            UpdateView();
        }

        void InitView()
        {
            InitData();
            m_TxtTitle.text = $"x{Singleton<IdleXBuffDataController>.Instance.GetADShowFactor()} AD BOOST";
            m_TxtIncomeRateWatching.text = $"x{Singleton<IdleXBuffDataController>.Instance.GetADShowFactor()} income";
            m_TxtIncomeRateWatched.text = $"x{Singleton<IdleXBuffDataController>.Instance.GetADShowFactor()} Income";
            m_TxtOnceBoostTimeWatching.text = $"{ONECE_BOOST_TIME / 3600}h";
            m_BtnWatch.onClick.AddListener(OnWatchClick);
        }

        void InitData()
        {
            // Eight segments need seven divider lines, and the left padding spaces them evenly.
            var lineCount = 8;
            if (lineCount > 1)
            {
                for (int i = 0; i < lineCount - 1; i++)
                {
                    Instantiate(m_ObjLinePrefab, m_HorizontalLayoutGroupLine.transform);
                }
                var padding = m_HorizontalLayoutGroupLine.padding;
                // The padding is the free width divided by the segment count. For an 800-wide
                // group and 8-wide lines: (800 - 8*7) / 8 = 93.
                padding.left = (int)((m_HorizontalLayoutGroupLine.GetComponent<RectTransform>().rect.width - m_ObjLinePrefab.GetComponent<RectTransform>().rect.width * (lineCount - 1)) / lineCount);
                m_HorizontalLayoutGroupLine.padding = padding;
            }
            var commonData = Singleton<IdleXUserDataController>.Instance.GetUserCommonData();
            // The base at CurrentIndex is the one this view tracks and boosts by default.
            mIdleXBaseData = commonData.BaseDataList[commonData.CurrentIndex];
            mIdleXBaseData.OnBoostCoroutineAction += UpdateProgress;
        }

        void UpdateView()
        {
            // With time left, the progress panel and the 'Add 4h!' label show. With none, the
            // award panel and 'Watch' show instead.
            mHasRemainTime = mIdleXBaseData.BoostTime > 0;
            m_ObjAwardinfo.SetActive(!mHasRemainTime);
            m_ObjProgressInfo.SetActive(mHasRemainTime);
            m_TxtOnceBoostTimeWatched.text = mHasRemainTime ? $"Add {ONECE_BOOST_TIME / 3600}h!" : "Watch";
            if (mHasRemainTime)
            {
                // The first slider shows the remaining time. The second previews the time after
                // one more video, clamped to 1. With 14400 s left they read 0.125 and 0.25.
                m_SliderCurrentProgress.value = mIdleXBaseData.BoostTime / (float)MAX_BOOST_TIME;
                m_SliderWillProgress.value = Mathf.Clamp((mIdleXBaseData.BoostTime + ONECE_BOOST_TIME) /
                    (float)MAX_BOOST_TIME, 0, 1);
                m_TxtProgress.text = GetFormatTime(mIdleXBaseData.BoostTime);
            }
        }

        void UpdateProgress(long time)
        {
            // The panels and label switch only when the remaining time crosses zero, so frequent
            // updates just move the sliders and the text.
            var beforeRemainTime = mHasRemainTime;
            mHasRemainTime = time > 0;
            if (mHasRemainTime)
            {
                m_SliderCurrentProgress.value = time / (float)MAX_BOOST_TIME;
                m_SliderWillProgress.value = Mathf.Clamp((time + ONECE_BOOST_TIME) / (float)MAX_BOOST_TIME, 0, 1);
                m_TxtProgress.text = GetFormatTime(time);
            }
            if (beforeRemainTime != mHasRemainTime)
            {
                m_ObjAwardinfo.SetActive(!mHasRemainTime);
                m_ObjProgressInfo.SetActive(mHasRemainTime);
                m_TxtOnceBoostTimeWatched.text = mHasRemainTime ? $"Add {ONECE_BOOST_TIME / 3600}h!" : "Watch";
            }
        }

        void OnWatchClick()
        {
            HQSound.PlaySound("IdleXButtonSound");
            Singleton<EventLogger>.Instance.LogEvent("dialog_adboost", "action", "watch");
            // The callback changes nothing unless the video granted a reward.
            Singleton<IdleXAdsShowController>.Instance.ShowVideo("Boost", (reward,hasShowed) =>
            {
                if (!reward)
                {
                    return;
                }
                Singleton<IdleXXiBehaviorTrackHelper>.Instance.TrackBaseEvent("play_adboost");
                var areaIdentifierData = MonoSingleton<IdleXGameDataController>.Instance.GetIdleXIdentifierDataList(mIdleXBaseData.AreaIndex);
                var allBaseData = Singleton<IdleXUserDataController>.Instance.GetUserCommonData().BaseDataList;
                List<IdleXBaseData> areaBaseData = new List<IdleXBaseData>();
                foreach (var item in allBaseData)
                {
                    if (item.Value.AreaIndex == mIdleXBaseData.AreaIndex)
                    {
                        areaBaseData.Add(item.Value);
                    }
                }

                // If the area has at least as many bases as identifier entries, every base in the
                // area is boosted. Otherwise only the tracked base is boosted.
                if (areaIdentifierData.Count <= areaBaseData.Count)
                {
                    for (int i = 0; i < areaBaseData.Count; i++)
                    {
                        var baseData = areaBaseData[i];
                        var time = baseData.BoostTime + ONECE_BOOST_TIME;

                        // The new time is clamped to 0..115200. For example, 110000 + 14400 =
                        // 124400 is stored as 115200.
                        if (time < 0)
                            baseData.BoostTime = 0;
                        else if (time > MAX_BOOST_TIME)
                            baseData.BoostTime = MAX_BOOST_TIME;
                        else
                            baseData.BoostTime = time;

                        baseData.StartBoost(MonoSingleton<IdleXGameDataController>.Instance);
                    }
                }
                else
                {
                    var time = mIdleXBaseData.BoostTime + ONECE_BOOST_TIME;

                    if (time < 0)
                        mIdleXBaseData.BoostTime = 0;
                    else if (time > MAX_BOOST_TIME)
                        mIdleXBaseData.BoostTime = MAX_BOOST_TIME;
                    else
                        mIdleXBaseData.BoostTime = time;

                    mIdleXBaseData.StartBoost(MonoSingleton<IdleXGameDataController>.Instance);
                }
            }, transform);
        }

        private static char[] mUnits = new char[] { 'd', 'h', 'm', 's' };

        /// <summary>
        /// Builds a short duration string that starts at the first nonzero unit. After that, later
        /// units print even when zero, and seconds are dropped once a day is reached. Examples:
        /// 3700 gives "1h 1m 40s", 3600 gives "1h 0m 0s", 90061 gives "1d 1h 1m", and zero or less
        /// gives an empty string.
        /// </summary>
        private string GetFormatTime(float time)
        {
            int seconds = (int)time;

            int[] timeParts = new int[4];
            timeParts[0] = (seconds / 86400);
            timeParts[1] = (seconds / 3600 % 24);
            timeParts[2] = (seconds / 60 % 60);
            timeParts[3] = (seconds % 60);

            string rStr = string.Empty;
            for (int i = 0; i < 4; i++)
            {
                if (seconds >= 86400 && i == 3)
                    continue;

                if (!string.IsNullOrEmpty(rStr))
                {
                    rStr += " " + timeParts[i].ToString() + mUnits[i];
                }
                else if (timeParts[i] > 0)
                {
                    rStr += timeParts[i].ToString() + mUnits[i];
                }
            }
            return rStr;

        }

        /// <summary>
        /// Unsubscribing stops the base data from calling UpdateProgress on a destroyed view.
        /// </summary>
        private void OnDestroy()
        {
            if (mIdleXBaseData != null)
            {
                mIdleXBaseData.OnBoostCoroutineAction -= UpdateProgress;
            }
        }

        /// <summary>
        /// Closing hands control back through AfterCloseBoostView, if one is set.
        /// </summary>
        protected override void CloseAction()
        {
            AfterCloseBoostView?.Invoke();
        }
    }
}
