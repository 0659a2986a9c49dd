/*
 * Fills the boost overview screen on Start and wires the back button. Rows are instantiated under
 * m_ItemsContentTra in call order: one row per prop in use, then a total row that excludes video
 * boost, then, only if the current base has video boost time left, a video row followed by a total
 * row that includes it. The back button plays a sound and closes the view by its path.
 */
using System.Linq;
using IdleXGameData;
using IdleXModel;
using IdleXRoot;
using UnityEngine;
using UnityEngine.UI;

namespace IdleXView
{
    public class IdleXBoostOverView : MonoBehaviour
    {
        [SerializeField] private GameObject m_OverItemPrefabObj;
        [SerializeField] private GameObject m_TotalItemPrefabObj;
        [SerializeField] private GameObject m_VideoItemPrefabObj;
        [SerializeField] private Transform m_ItemsContentTra;
        [SerializeField] private Button m_BackBtn;

        private void Start()
        {
            InitPropBoostItem();
            InitVideoBoostItem();
            m_BackBtn.onClick.AddListener(ExitView);
        }

        void InitPropBoostItem()
        {
            var usingProps = IdleXUserDataController.Instance.GetUserCommonData().UserPropModel.UsingProps;
            // With no props in use, neither the prop rows nor the prop total row are created.
            if (usingProps.Count < 1)
                return;

            int index = 0;
            foreach (var pair in usingProps)
            {
                var item = Instantiate(m_OverItemPrefabObj, m_ItemsContentTra).GetComponent<IdleXBoostOverItem>();
                item.Init(pair.Key);
                // Only the first row hides its icon; three props give rows with the icon hidden,
                // shown, shown, in UsingProps enumeration order.
                if (index == 0)
                {
                    item.HideIcon();
                }
                index++;
            }

            var total = Instantiate(m_TotalItemPrefabObj, m_ItemsContentTra).GetComponent<IdleXBoostTotalItem>();
            // false makes GetBoostNum leave the video boost out of this total.
            total.Init(false);
        }

        private void InitVideoBoostItem()
        {
            var commonData = IdleXUserDataController.Instance.GetUserCommonData();
            // BoostTime is read from the base at CurrentIndex; zero or less adds no video section.
            if (commonData.BaseDataList[commonData.CurrentIndex].BoostTime > 0)
            {
                var video = Instantiate(m_VideoItemPrefabObj, m_ItemsContentTra).GetComponent<IdleXBoostVideoItem>();
                video.Init();

                var total = Instantiate(m_TotalItemPrefabObj, m_ItemsContentTra).GetComponent<IdleXBoostTotalItem>();
                // true makes this second total include the video boost.
                total.Init(true);
            }
        }

        private void ExitView()
        {
            HQSound.PlaySound("IdleXButtonSound");
            IdleXWindowManager.CloseView("PropsView/IdleXBoostOverview");
        }
    }
}
