/*
 * Confirms the sale of a manager, either for a reduced price or for the full price after a
 * rewarded video. Awake wires the three buttons once. Refresh must supply the manager before a
 * sell button is pressed, since both handlers read mManagerData. A sale goes through
 * OnSellSuccess, which removes the manager through IdleXUserDataController, passes the returned
 * price to OnSell, closes the popup and plays a cash animation toward the main view's cash
 * display.
 */
using GameUtil;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;


namespace IdleXView
{
    public class IdleXManagerSellView : MonoBehaviour
    {
        [SerializeField] Button m_BtnSellHalf;
        [SerializeField] Button m_BtnSell;
        [SerializeField] Button m_BtnBack;
        [SerializeField] TextMeshProUGUI m_TxtPrice;

        [SerializeField] IdleXManagerBaseItem mManagerBaseItem;

        IdleXModel.IdleXManagerData mManagerData;
        /// <summary>
        /// Set by whoever opens the popup; it receives the price returned by DeleteManager. It may
        /// be left null.
        /// </summary>
        public Action<double> OnSell;


        private void Awake()
        {
            EventLogger.Instance.LogEvent("dialog_sell_manager", "action", "show");
            m_BtnBack.onClick.AddListener(() =>
            {
                HQSound.PlaySound("IdleXButtonSound", false, 1f);
                IdleXWindowManager.CloseView("ManagerView/IdleXManagerSellView");
            });
            m_BtnSellHalf.onClick.AddListener(() =>
            {
                HQSound.PlaySound("IdleXButtonSound", false, 1f);
                EventLogger.Instance.LogEvent("dialog_sell_manager", "action", "sell");
                
                // Logged with half of buyCost as the price. OnSellSuccess(true) passes isHalf as
                // true to DeleteManager.
                IdleXXiBehaviorTrackHelper.Instance.TrackSellManager(mManagerData.MType,
                              IdleXGameData.IdleXGameDataCalculater.GetManagerNum(mManagerData.MType),
                              "normal", mManagerData.buyCost / 2);
                OnSellSuccess(true);
            });
            m_BtnSell.onClick.AddListener(() =>
            {
                HQSound.PlaySound("IdleXButtonSound", false, 1f);
                EventLogger.Instance.LogEvent("dialog_sell_manager", "action", "video_sell");
                // Tracked when the button is pressed, before the video result is known.
                IdleXXiBehaviorTrackHelper.Instance.TrackSellManager(mManagerData.MType,
                              IdleXGameData.IdleXGameDataCalculater.GetManagerNum(mManagerData.MType),
                              "ad", mManagerData.buyCost);
                IdleXController.IdleXAdsShowController.Instance.ShowVideo("SellManager", (reward, hasShowed) =>
                {
                    // The sale goes ahead only when the video reports a reward; otherwise the
                    // popup stays open.
                    if (!reward)
                    {
                        return;
                    }
                    IdleXXiBehaviorTrackHelper.Instance.TrackBaseEvent("play_ad_sellmanager");
                    OnSellSuccess(false);
                }, transform);
            });
        }

        void OnSellSuccess(bool isHalf)
        {
            double price = IdleXGameData.IdleXUserDataController.Instance.DeleteManager(mManagerData, isHalf);
            if (OnSell != null)
            {
                OnSell(price);
            }
            IdleXWindowManager.CloseView("ManagerView/IdleXManagerSellView");
            var mainView = IdleXWindowManager.GetView("MainView/IdleXMainView").transform;
            // The cash animation starts at the price text's position and targets the
            // IdleXMainCashView found under the main view.
            CashExplosionAnimController.ExplosionCash(mainView.GetComponentInChildren<IdleXMainCashView>().transform, m_TxtPrice.transform.position);
        }

        public void Refresh(IdleXModel.IdleXManagerData managerData)
        {
            mManagerData = managerData;
            mManagerBaseItem.Refresh(managerData);
            m_TxtPrice.text = GameUtil.NumberUnit.MinifyFormat(managerData.buyCost);
        }

    }
}
