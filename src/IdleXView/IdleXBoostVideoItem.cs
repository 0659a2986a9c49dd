/*
 * Fills a video-boost entry with the ad multiplier, shown for example as "2x Video", and with the
 * boost time of the currently selected base.
 */
using GameUtil;
using IdleXGameData;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace IdleXView
{
    public class IdleXBoostVideoItem : MonoBehaviour
    {
        [SerializeField]
        private TextMeshProUGUI m_BoostNumText;
        [SerializeField]
        private TextMeshProUGUI m_RemainTimeText;

        public void Init()
        {
            var commonData = IdleXUserDataController.Instance.GetUserCommonData();
            m_BoostNumText.text = IdleXBuffDataController.Instance.GetADFactor() + "x Video";
            // BoostTime is cut to whole units by the int cast before TimeFormat turns it into
            // text.
            m_RemainTimeText.text = NumberUnit.TimeFormat((int)commonData.BaseDataList[commonData.CurrentIndex].BoostTime);
        }
    }
}
