/*
 * Runs the main scrolling game screen: up and down buttons jump the view to the top floor or to
 * the lowest unlocked floor, and a widget column holds a settings entry plus a prestige entry once
 * that is unlocked. The number of unlocked floors is read from the saved worker list at start and
 * updated through the worker-unlocked event. It sets both the down button's target and when each
 * button is visible. The prestige widget is created at start if its guide is complete; otherwise
 * cash changes and a messenger event are watched until it unlocks, and both watchers are dropped
 * once the widget exists.
 */
using IdleXGameData;
using IdleXModel;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace IdleXView
{
    public class IdleXGameView : MonoBehaviour
    {
        /// <summary>
        /// The up button appears once the view is scrolled to 0.9 or lower in normalized position,
        /// where 1 is the top.
        /// </summary>
        private const float TOP_BUTTON_LIMIT = 0.9f;
        private const float TOP_FLOOR_RATE = 1;
        /// <summary>
        /// Normalized scroll distance per floor, so floor n sits at about 1 - 0.0345 * n.
        /// </summary>
        private const float EACH_FLOOR_HEIGHT_RATE = 0.0345f;

        [SerializeField] private ScrollRect m_GameScrollRect;
        [SerializeField] private Button m_GoUpBtn;
        [SerializeField] private Button m_GoDowmBtn;
        [SerializeField] private GameObject m_WidgetPrefabObj;
        [SerializeField] private Transform m_WidgetContentTra;
        private int curUnlockFloor;

        private void Start()
        {
            AddBtnsListener();
            CreatWidget();
            SetCurUnlockFloor(Singleton<IdleXUserDataController>.Instance.GetUserData().WorkerDataModle.WorkerDataList.Count);
            // The buttons are first set as if the view were at the top; after that, the scroll
            // listener re-evaluates them.
            CheckShowBtns(TOP_FLOOR_RATE);
            m_GameScrollRect.onValueChanged.AddListener(vector2 =>
            {
                CheckShowBtns(m_GameScrollRect.verticalNormalizedPosition);
            });
            Singleton<IdleXUserDataController>.Instance.OnWorkerUnlocked += OnWorkerUnlocked;
        }

        private void OnDestroy()
        {
            Singleton<IdleXUserDataController>.Instance.OnWorkerUnlocked -= OnWorkerUnlocked;
            // Also removed here, because the subscription made in CreatWidget stays until the
            // prestige widget appears.
            Singleton<IdleXUserDataController>.Instance.OnCashChanged -= OnCashChanged;
            GameUtil.Messenger.RemoveListener("IDLEX_GUIDE_KEY_UNLOCK_PRESTIGE",CreatePretigeWidget);
        }

        private void AddBtnsListener()
        {
            m_GoUpBtn.onClick.AddListener(() =>
            {
                HQSound.PlaySound("IdleXButtonSound");
                m_GameScrollRect.verticalNormalizedPosition = TOP_FLOOR_RATE;
            });
            m_GoDowmBtn.onClick.AddListener(() =>
            {
                HQSound.PlaySound("IdleXButtonSound");
                // Example: with 10 unlocked floors the target is 1 - 0.345 = 0.655; with 30 floors
                // the result falls below 0 and is clamped to 0.
                var targetRate = TOP_FLOOR_RATE - EACH_FLOOR_HEIGHT_RATE * curUnlockFloor;
                m_GameScrollRect.verticalNormalizedPosition = targetRate < 0 ? 0 : targetRate;
            });
        }

        private void CheckShowBtns(float verticalNorPos)
        {
            m_GoUpBtn.gameObject.SetActive(verticalNorPos <= TOP_BUTTON_LIMIT);
            // The down button shows while the view is above the lowest unlocked floor's position
            // minus a small margin; with 10 floors that means above 1 - 0.0345 * 9 - 0.003 =
            // 0.6865.
            m_GoDowmBtn.gameObject.SetActive(verticalNorPos > TOP_FLOOR_RATE - EACH_FLOOR_HEIGHT_RATE * (curUnlockFloor - 1) - 0.003f);
        }

        private void OnWorkerUnlocked(int layer)
        {
            // Stores the reported value as the unlocked floor count, then re-checks both buttons
            // at the current scroll position.
            SetCurUnlockFloor(layer);
            CheckShowBtns(m_GameScrollRect.verticalNormalizedPosition);
        }

        private void SetCurUnlockFloor(int layer)
        {
            curUnlockFloor = layer;
        }

        private void CreatWidget()
        {
            // The settings widget is always created first, so it precedes the prestige widget in
            // the content.
            Instantiate(m_WidgetPrefabObj, m_WidgetContentTra).GetComponent<IdleXGameViewWidget>().Init(GameUtil.SpriteLoadHelper.LoadSprite("GameView", "ix_setting_icon"), () =>
            {
                Singleton<EventLogger>.Instance.LogEvent("main_scene", "click", "setting");
                IdleXWindowManager.ShowPopupView("Settingview/IdleXSettingView");
            });
            if (Singleton<IdleXUserDataController>.Instance.GetUserData().GuideDataModel.GetGuidState("IDLEX_GUIDE_KEY_UNLOCK_PRESTIGE") == GuideState.Complete)
            {
                CreatePretigeWidget();
            }
            else
            {
                Singleton<IdleXUserDataController>.Instance.OnCashChanged += OnCashChanged;
                GameUtil.Messenger.AddListener("IDLEX_GUIDE_KEY_UNLOCK_PRESTIGE", CreatePretigeWidget);
            }
        }

        private void OnCashChanged()
        {
            // This check runs only while the guide is incomplete and at least five floors have
            // workers.
            if (Singleton<IdleXUserDataController>.Instance.GetUserData().GuideDataModel.GetGuidState("IDLEX_GUIDE_KEY_UNLOCK_PRESTIGE") != GuideState.Complete && Singleton<IdleXUserDataController>.Instance.GetUserData().WorkerDataModle.WorkerDataList.Count >= 5)
            {
                var curMarketIndex = Singleton<IdleXUserDataController>.Instance.GetUserCommonData().CurrentIndex;
                var curPrestigeLevel = Singleton<IdleXUserDataController>.Instance.GetUserCommonData()
                    .BaseDataList[curMarketIndex].PrestigeLevel;
                // Looks up the next prestige level in the current market so its unlock cost can be
                // compared with the current cash.
                var nextPrestigeData =
                    MonoSingleton<IdleXGameDataController>.Instance.GetIdleXFactorData(curMarketIndex,
                        curPrestigeLevel + 1);
                if (Singleton<IdleXUserDataController>.Instance.GetUserCommonData().GetCurrentCash() >=
                    nextPrestigeData.UnlockCost)
                {
                    // Marking the guide complete makes any later cash change skip this check.
                    Singleton<IdleXUserDataController>.Instance.GetUserData().GuideDataModel.SetGuidState(
                        "IDLEX_GUIDE_KEY_UNLOCK_PRESTIGE", GuideState.Complete);
                    CreatePretigeWidget();
                }
            }
        }

        private void CreatePretigeWidget()
        {
            // The label shows the current prestige level, or nothing at level 0.
            Instantiate(m_WidgetPrefabObj, m_WidgetContentTra).GetComponent<IdleXGameViewWidget>().Init(GameUtil.SpriteLoadHelper.LoadSprite("GameView", "ix_prestige_widget_icon"), () =>
            {
                if (Singleton<IdleXUserDataController>.Instance.CanPrestige()) {
                    IdleXWindowManager.ShowPopupView("PrestigeView/IdleXPrestigeView");
                }
                else
                {
                    IdleXMessageBoxManager.ShowLabelTips("More prestige levels coming soon.",transform);
                }
            },Singleton<IdleXUserDataController>.Instance.GetUserCommonData().GetCurrentBaseData().PrestigeLevel > 0 ? Singleton<IdleXUserDataController>.Instance.GetUserCommonData().GetCurrentBaseData().PrestigeLevel.ToString() : string.Empty);
            // Both watchers are removed here, so the widget is made once whether it came from the
            // cash check or from the messenger event.
            Singleton<IdleXUserDataController>.Instance.OnCashChanged -= OnCashChanged;
            GameUtil.Messenger.RemoveListener("IDLEX_GUIDE_KEY_UNLOCK_PRESTIGE",CreatePretigeWidget);
        }
    }
}
