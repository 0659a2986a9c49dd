/*
 * Hands out pending daily Super Cash deliveries one popup at a time. The coroutine walks the
 * stored deliveries: it drops expired ones, skips ones not yet started, grants the reward for each
 * active one and waits until that popup closes before moving on. afterFinish runs once every entry
 * has been handled.
 */
using System.Collections;
using System.Linq;
using GameUtil;
using IdleXGameData;
using IdleXModel;
using UnityEngine;

namespace IdleXView
{
    public class IdleXDeliveryManager : MonoSingleton<IdleXDeliveryManager>
    {
        public bool CheckToShowDelivery()
        {
            return IdleXUserDataController.Instance.GetUserCommonData().StoreIapModel.StoreDeliveries.Count > 0;
        }

        public void ShowDelivery(long curTime, System.Action afterFinish)
        {
            StartCoroutine(DeliveriesCoroutine(curTime, afterFinish));
        }

        private IEnumerator DeliveriesCoroutine(long curTime, System.Action afterFinish)
        {
            var deliveries = IdleXUserDataController.Instance.GetUserCommonData().StoreIapModel.StoreDeliveries;
            // Iterates a ToList copy because expired entries are removed from the dictionary
            // inside the loop.
            foreach (var delivery in deliveries.ToList())
            {
                // Both bounds are inclusive. With curTime 100, a delivery running from 100 to 100
                // is shown, one ending at 99 is removed and one starting at 101 is skipped.
                if (curTime < delivery.Value.DeliveryStartTime)
                    continue;
                if (delivery.Value.DeliveryEndTime < curTime)
                {
                    IdleXUserDataController.Instance.GetUserCommonData().StoreIapModel.StoreDeliveries.Remove(delivery.Key);
                }
                else
                {
                    bool showNext = false;
                    
                    var useSuccessView = IdleXWindowManager.ShowPopupView("StoreView/IdleXBoughtOrUseView").GetComponent<IdleXBoughtOrUseView>();
                    useSuccessView.SetTitle(delivery.Value.DeliveryName);
                    useSuccessView.SetDescriptionText($"Get {delivery.Value.RewardEachDay} Super Cash");
                    IdleXUserDataController.Instance.ChangeSuperCash(true, delivery.Value.RewardEachDay);
                    useSuccessView.OnCloseView = ()=>showNext = true;
                    
                    yield return new WaitUntil(()=>showNext);
                }
            }
            
            afterFinish?.Invoke();
        }
    }
}
