/*
 * Rating prompt. The back and cancel buttons close it. The rate button opens this app's store page
 * and then closes the prompt.
 */
using UnityEngine;
using UnityEngine.UI;

namespace IdleXView
{
    public class IdleXRateUsView : MonoBehaviour
    {
        [SerializeField] private Button m_BackBtn;
        [SerializeField] private Button m_CancelBtn;
        [SerializeField] private Button m_RateBtn;

        void Start()
        {
            m_BackBtn.onClick.AddListener(ExitView);
            m_CancelBtn.onClick.AddListener(ExitView);
            m_RateBtn.onClick.AddListener(() =>
            {
                HQSound.PlaySound("IdleXButtonSound");
                OpenAppShop();
                ExitView();
            });
        }

        private static void OpenAppShop()
        {
            string bundleId = Application.identifier;
            string url = $"market://details?id={bundleId}";
            Application.OpenURL(url);
        }

        void ExitView()
        {
            HQSound.PlaySound("IdleXButtonSound");
            IdleXWindowManager.CloseView("OtherPopupview/IdleXRateUsView");
        }
    }
}
