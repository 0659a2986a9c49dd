/*
 * Shows a short-lived tip message. Show brings the panel to the front, sets the delay of the
 * second start tween to the stay time, fills in the text, and runs the tweens, deactivating the
 * object when they finish. It relies on the text and tween components cached in Awake.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using GameUtil;

namespace IdleXView
{
    public class IdleXLabelTipsView : MonoBehaviour
    {
        private TextMeshProUGUI m_TxtTips;
        private UIDOTween m_UIDOTween;

        public string Tips
        {
            get { return m_TxtTips.text; }
        }

        private void Awake()
        {
            m_TxtTips = GetComponentInChildren<TextMeshProUGUI>();
            m_UIDOTween = GetComponent<UIDOTween>();
            m_TxtTips.text = string.Empty;
        }
        
        public void Show(string message, float stayTime)
        {
            transform.SetAsLastSibling();
            // The second start tween holds the panel on screen, so its delay sets how long the
            // message stays visible.
            m_UIDOTween.StartSingleTweens[1].delay = stayTime;
            gameObject.SetActive(true);
            m_TxtTips.text = message == null ? string.Empty : message;
            // Rebuilds the layout now so the panel fits the new text before the tween starts.
            LayoutRebuilder.ForceRebuildLayoutImmediate(GetComponent<RectTransform>());
            m_UIDOTween.DoStartTween(()=>
            {
                gameObject.SetActive(false);
            });
        }
    }
}
