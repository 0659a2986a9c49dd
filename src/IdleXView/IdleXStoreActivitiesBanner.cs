/*
 * Clickable store activity banner. Init sets the title and wires the button to play the click
 * sound, then invoke OnClickBanner if one is assigned.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
namespace IdleXView
{
	public class IdleXStoreActivitiesBanner : MonoBehaviour {

        public Action OnClickBanner;
        [SerializeField] private Button m_ClickButton;
        [SerializeField] private TextMeshProUGUI Title;

        public void Init(string name) 
        {
            Title.text = name;
            m_ClickButton.onClick.AddListener(()=>
            {
                HQSound.PlaySound("IdleXButtonSound");
                if (OnClickBanner != null) 
                {
                    OnClickBanner();
                }
            });
        }
	}
}
