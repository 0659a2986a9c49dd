/*
 * Prestige dialog for the current base. Start reads the base index and prestige level, shows the
 * current factor and the next level's factor, super cash reward and unlock cost, then keeps the
 * prestige button interactable only while current cash is at least that cost, re-checked on each
 * cash change. mNextFactorData is set before the first check and before subscribing, so every
 * check has it. Clicking prestige re-checks cash and either calls DoPrestige or shows a short tip.
 */
using UnityEngine;
using IdleXGameData;
using UnityEngine.UI;
using TMPro;
using IdleXModel;
using IdleXRoot;

namespace IdleXView
{
    public class IdleXPrestigeView : MonoBehaviour
    {

        [SerializeField] private Button m_BackBtn;
        [SerializeField] private Button m_PrestigeBtn;
        [SerializeField] private TextMeshProUGUI m_PriceText;
        [SerializeField] private TextMeshProUGUI m_GetDiamondNumText;
        [SerializeField] private TextMeshProUGUI m_CurIncomeText;
        [SerializeField] private TextMeshProUGUI m_NextIncomeText;
        
        /// <summary>
        /// Factor data of the next prestige level, read by both the button-state check and the
        /// click handler.
        /// </summary>
        private IdleXFactorData mNextFactorData;

        private void Start()
        {
            EventLogger.Instance.LogEvent("dialog_restart", "action", "show");
            int curIndex = IdleXUserDataController.Instance.GetUserCommonData().CurrentIndex;
            int prestigeLevel = IdleXUserDataController.Instance.GetUserCommonData().BaseDataList[curIndex].PrestigeLevel;
            var curFactorData = MonoSingleton<IdleXGameDataController>.Instance.GetIdleXFactorData(curIndex, prestigeLevel);
            m_CurIncomeText.text = curFactorData.Factor + "x";

            // Next level is prestigeLevel + 1; at level 2 the row for level 3 supplies factor,
            // reward and cost.
            mNextFactorData = MonoSingleton<IdleXGameDataController>.Instance.GetIdleXFactorData(curIndex, prestigeLevel + 1);
            m_NextIncomeText.text= mNextFactorData.Factor+"x";
            EventLogger.Instance.LogEvent("dialog_restart", "item", mNextFactorData.Factor.ToString());
            m_GetDiamondNumText.text = GameUtil.NumberUnit.MinifyFormat(mNextFactorData.SuperCashReward);
            m_PriceText.text = GameUtil.NumberUnit.MinifyFormat(mNextFactorData.UnlockCost);

            // Sets the initial state before subscribing, since OnCashChanged fires only on later
            // changes.
            UpdateButtonStatus();
            IdleXUserDataController.Instance.OnCashChanged += UpdateButtonStatus;

            EventTriggerListener.Get(m_PrestigeBtn.gameObject).onClick += delegate
            {
                EventLogger.Instance.LogEvent("dialog_restart", "action", "butt_prestige");
                // Cash is checked again here instead of relying on the button's interactable
                // state.
                if (IdleXUserDataController.Instance.GetUserCommonData().GetCurrentCash()>= mNextFactorData.UnlockCost)
                {
                    GameUtil.IdleXXiBehaviorTrackHelper.Instance.TrackBaseEvent("user_prestige");
                    MonoSingleton<IdleXGameWindowController>.Instance.DoPrestige();
                }
                else
                {
                    IdleXMessageBoxManager.ShowLabelTips("No enough cash", transform, 1.0f);
                }
            };
            m_BackBtn.onClick.AddListener(ExitView);
        }

        void UpdateButtonStatus()
        {
            var canPrestige = IdleXUserDataController.Instance.GetUserCommonData().GetCurrentCash() >= mNextFactorData.UnlockCost;
            m_PrestigeBtn.interactable = canPrestige;
        }
        // ReSharper disable once UnusedMember.Local
        private void ExitView()
        {
            HQSound.PlaySound("IdleXButtonSound");
            IdleXWindowManager.CloseView("PrestigeView/IdleXPrestigeView");
        }
        // ReSharper disable once UnusedMember.Local
        void OnDestroy()
        {
            // Detaches the cash handler so the controller does not call into a destroyed view.
            IdleXUserDataController.Instance.OnCashChanged -= UpdateButtonStatus;
        }
    }
}
