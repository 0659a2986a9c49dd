/*
 * Confirmation popup asking whether to spend a displayed cost to unlock a business.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace IdleXView
{
    public class IdleXUnlockConfirmView : MonoBehaviour
    {
        [SerializeField] private Button m_BackBtn;
        [SerializeField] private Button m_ConfimBtn;
        [SerializeField] private TextMeshProUGUI m_CostText;

        public Action OnUnlock;

        /// <summary>
        /// Buttons respond only after Init, since their listeners are added here. The cost is
        /// wrapped in a yellow rich-text color tag.
        /// </summary>
        public void Init(string cost)
        {
            m_CostText.text = "<color=#fbe023> " + cost + " </color> to unlock this business?";
            m_BackBtn.onClick.AddListener(ExitView);
            // Confirming only invokes OnUnlock; the view stays open until ExitView runs.
            m_ConfimBtn.onClick.AddListener(() =>
            {
                HQSound.PlaySound("IdleXButtonSound");
                OnUnlock?.Invoke();
            });
        }

        public void ExitView()
        {
            HQSound.PlaySound("IdleXButtonSound");
            IdleXWindowManager.CloseView("OtherPopupview/IdleXUnlockConfirmView");
        }
    }
}
