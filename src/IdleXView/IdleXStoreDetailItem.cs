/*
 * A single row in the store detail list. Init sets its icon, description and count text. Callers
 * pass a null icon and an empty count when neither applies.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using GameUtil;
using IdleXModel;

namespace IdleXView
{
    public class IdleXStoreDetailItem : MonoBehaviour
    {
        [SerializeField] private Image m_IconImg;
        [SerializeField] private TextMeshProUGUI m_DesText;
        [SerializeField] private TextMeshProUGUI m_CountText;

        public void Init(Sprite iconSprite, string description, string rewardStr)
        {
            m_IconImg.sprite = iconSprite;
            m_DesText.text = description;
            m_CountText.text = rewardStr;
        }

        public void InitBonusTag()
        {

        }
    }
}
