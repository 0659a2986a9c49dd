/*
 * Exit-confirmation popup. The back and cancel buttons both close it through the window manager by
 * its path. The exit button plays the click sound and quits the application.
 */
using UnityEngine;
using UnityEngine.UI;

namespace IdleXView
{
    public class IdleXComfirExitGameView : MonoBehaviour
    {
        [SerializeField] private Button m_BackBtn;
        [SerializeField] private Button m_CancelBtn;
        [SerializeField] private Button m_ExitGameBtn;

        void Start()
        {
            m_BackBtn.onClick.AddListener(ExitView);
            m_CancelBtn.onClick.AddListener(ExitView);
            m_ExitGameBtn.onClick.AddListener(() =>
            {
                HQSound.PlaySound("IdleXButtonSound");
                Application.Quit();
            });
        }

        void ExitView()
        {
            HQSound.PlaySound("IdleXButtonSound");
            IdleXWindowManager.CloseView("OtherPopupview/IdleXComfirExitGameView");
        }
    }
}
