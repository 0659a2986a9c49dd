/*
 * Confirmation popup for spending Super Cash. Init fills the text, price and icon and wires both
 * buttons. Purchase fires OnPurchaseSuccess only when the stored balance covers the price, and it
 * closes the popup in either case.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using GameUtil;
using IdleXGameData;

namespace IdleXView
{
    public class IdleXConfirmPurchaseView : MonoBehaviour
    {
        [SerializeField]
        private TextMeshProUGUI m_DescriptionText;
        [SerializeField]
        private TextMeshProUGUI m_PriceText;

        [SerializeField]
        private Button m_BackBtn;
        [SerializeField]
        private Button m_PurchaseBtn;
        [SerializeField]
        private Image m_IconImg;

        public Action OnPurchaseSuccess;
        
        private double mNeedDiamondNum;
        /// <summary>
        /// Init should run once per instance, because each call adds another listener to both
        /// buttons.
        /// </summary>
        public void Init(string description, int price, Sprite icon)
        {
            m_DescriptionText.text = description;
            mNeedDiamondNum = price;
            m_PriceText.text = NumberUnit.MinifyFormat(price);
            m_IconImg.sprite = icon;
            AddBtnsListener();
        }

        private void AddBtnsListener()
        {
            m_BackBtn.onClick.AddListener(ExitView);
            m_PurchaseBtn.onClick.AddListener(Purchase);
        }

        private void Purchase()
        {
            HQSound.PlaySound("IdleXButtonSound");
            // A balance equal to the price counts as enough: 500 Super Cash against a price of 500
            // invokes the callback.
            if (IdleXUserDataController.Instance.GetUserCommonData().SuperCash >= mNeedDiamondNum)
            {
                OnPurchaseSuccess?.Invoke();
            }
            ExitView();
        }

        private void ExitView()
        {
            HQSound.PlaySound("IdleXButtonSound");
            IdleXWindowManager.CloseView("StoreView/IdleXConfirmPurchaseView");
        }
    }
}
