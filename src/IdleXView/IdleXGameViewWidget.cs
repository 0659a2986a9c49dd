/*
 * Sets up a reusable widget button with an icon, an optional label and a click action; each click
 * plays a sound and logs an event before calling the action.
 */
using UnityEngine;
using UnityEngine.Events;
using TMPro;
using UnityEngine.UI;

namespace IdleXView
{
    public class IdleXGameViewWidget : MonoBehaviour
    {
        [SerializeField] private Button m_ClickBtn;
        [SerializeField] private TextMeshProUGUI m_Text;
        public void Init(Sprite icon, System.Action clickListener,string text = "")
        {
            m_ClickBtn.GetComponent<Image>().sprite = icon;
            m_Text.text = text;
            m_ClickBtn.onClick.AddListener(() =>
            {
                HQSound.PlaySound("IdleXButtonSound");
                Singleton<EventLogger>.Instance.LogEvent("main_scene", "click", "restart");
                // A null action still plays the sound and logs the click.
                clickListener?.Invoke();
            });
        }
    }
}
