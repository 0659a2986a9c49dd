/*
 * Diamond-shortage popup. The back button only closes it. The shop button closes it, then opens
 * the store popup, or, if the store view already exists, runs the MoveStoreScroll callback.
 * Callers set ButtonTextStr and MoveStoreScroll right after showing the popup.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace IdleXView
{
	// 无坚石弹窗
	public class IdleXNoDiamondsView : MonoBehaviour {
        [SerializeField] private Button m_BackBtn;
        [SerializeField] private Button m_GoToShopBtn;
        
        [SerializeField] private TextMeshProUGUI m_ButtonText;
        public string ButtonTextStr {
            get { return m_ButtonText.text; }
            set { m_ButtonText.text = value; } 
        }

        public Action MoveStoreScroll;

		private void Start () {
            m_BackBtn.onClick.AddListener(ExitView);
            m_GoToShopBtn.onClick.AddListener(GoToShop);
		}

        private void GoToShop() 
        {
            ExitView();
            if (IdleXWindowManager.GetView("StoreView/IdleXStoreView") == null) 
            {
                IdleXWindowManager.ShowPopupView("StoreView/IdleXStoreView");
            }
            else 
            {
                // The callback may never have been assigned, so it is checked first. The click
                // sound was already played by ExitView.
                if (MoveStoreScroll != null) 
                {
                    MoveStoreScroll();
                }
            }
        }

        private void ExitView()
        {  
            HQSound.PlaySound("IdleXButtonSound");
            IdleXWindowManager.CloseView("StoreView/IdleXNoDiamondsView");
        }
    }
}
