/*
 * Shows a popup with a prop's description and icon: back closes it, use plays a click sound and
 * raises OnClickUse without closing, and use-later closes it before raising OnClickLater.
 */
using System;
using GameUtil;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace IdleXView
{
    public class IdleXStoreUsePropView : MonoBehaviour
    {
        [SerializeField] private Button m_BackBtn = null;
        [SerializeField] private Button m_UseBtn = null;
        [SerializeField] private Button m_UseLaterBtn = null;
		
		[SerializeField] private TextMeshProUGUI m_DescriptionText = null;
		[SerializeField] private Image m_IconImg = null;

		public Action OnClickUse;
		public Action OnClickLater;

		public void Init(string description, Sprite icon)
		{
			m_DescriptionText.text = description;
			m_IconImg.sprite = icon;
			// Listeners are added on every Init call, so calling Init again registers each button
			// handler a second time.
			AddBtnsListener();
		}

		private void AddBtnsListener()
		{
			m_BackBtn.onClick.AddListener(ExitView);
			m_UseBtn.onClick.AddListener(() =>
			{
				HQSound.PlaySound("IdleXButtonSound");
				if (OnClickUse != null)
				{
					OnClickUse();
				}
			});
			
			// ExitView runs first, so the close sound and close request happen before the
			// OnClickLater handler.
			m_UseLaterBtn.onClick.AddListener(() =>
			{
				ExitView();
				if (OnClickLater != null)
				{
					OnClickLater();
				}
			});
		}

		public void ExitView()
		{
			HQSound.PlaySound("IdleXButtonSound");
			IdleXWindowManager.CloseView("StoreView/IdleXStoreUsePropView");
		}
	}
}
