/*
 * Holds a stock amount for either the elevator or one floor's worker, shows it in minified form,
 * and tells a producer how much it can take. Amounts are loaded from and saved to the user data
 * controller; worker amounts are keyed by floor index. For the elevator, the display stays hidden
 * until the first-click-elevator guide is complete. A messenger event then shows the display and
 * loads the amount.
 */
using IdleXGameData;
using IdleXModel;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace IdleXView
{
    public class IdleXGoodsStoragePlace : MonoBehaviour
    {
        public double CurrentAmount;
        [SerializeField] private TextMeshProUGUI m_AmountDisplayText;

        /// <summary>
        /// Returns the smaller of the stored amount and the producer's free capacity; for example,
        /// capacity 50 with 30 carried and 100 stored returns 20, and with 15 stored it returns 15.
        /// </summary>
        public double PickUpHowMuchGoods(GameObject curProducer)
        {
            var curProducerComponent = curProducer.GetComponent<IdleXBaseProducer>();
            var remainCarryCapacity = curProducerComponent.Capacity - curProducerComponent.CurrentAmountCarried;
            return DeterminePickUpAmount(remainCarryCapacity, CurrentAmount);
        }

        private void ChangeText(string text)
        {
            m_AmountDisplayText.text = text;
            // Forces an immediate rebuild of the parent's layout so its size fits the new text in
            // the same frame.
            LayoutRebuilder.ForceRebuildLayoutImmediate(m_AmountDisplayText.transform.parent as RectTransform);
        }

        public void AddStorageAmount(double amount)
        {
            CurrentAmount += amount;
            ChangeText(GameUtil.NumberUnit.MinifyFormat(CurrentAmount));
        }

        public void ReduceStorageAmount(double amount)
        {
            // Subtracts without clamping at zero.
            CurrentAmount -= amount;
            ChangeText(GameUtil.NumberUnit.MinifyFormat(CurrentAmount));
        }

        public void ShowElevatorStorageData()
        {
            if(Singleton<IdleXUserDataController>.Instance.GetUserData().GuideDataModel.GetGuidState("IDLEX_GUIDE_KEY_FIRST_CLICK_ELEVATOR") == GuideState.Complete)
            {
                CurrentAmount = Singleton<IdleXUserDataController>.Instance.GetUserData().ElevatorDataModel.ElevatorStoreCash;
                ChangeText(GameUtil.NumberUnit.MinifyFormat(CurrentAmount));
            }
            else
            {
                GameUtil.Messenger.AddListener("IDLEX_GUIDE_KEY_ELEVATOR_FIRST_FINISH", OnElevatorFirstFinish);
                m_AmountDisplayText.transform.parent.gameObject.SetActive(false);
            }
        }

        public void ShowWorkerStorageData(int floorIndex)
        {
            var workStoreList = Singleton<IdleXUserDataController>.Instance.GetUserData().WorkerDataModle.WorkerStoreCashList;
            // If no saved value exists for the floor, the current amount is kept and still
            // displayed.
            if (workStoreList.Count > floorIndex)
            {
                CurrentAmount = Singleton<IdleXUserDataController>.Instance.GetUserData().WorkerDataModle.WorkerStoreCashList[floorIndex];
            }
            ChangeText(GameUtil.NumberUnit.MinifyFormat(CurrentAmount));
        }

        public void SaveElevatorStorageData()
        {
            Singleton<IdleXUserDataController>.Instance.SetCurrentElevatorStorage(CurrentAmount);
        }

        public void SaveWorkerStorageData(int floorIndex)
        {
            Singleton<IdleXUserDataController>.Instance.SetCurrentFloorWorkerStorage(floorIndex, CurrentAmount);
        }

        private static double DeterminePickUpAmount(double remainCarryCapacity, double currentAmount)
        {
            return currentAmount > remainCarryCapacity ? remainCarryCapacity : currentAmount;
        }

        /// <summary>
        /// The listener stays registered until OnDestroy.
        /// </summary>
        private void OnElevatorFirstFinish()
        {
            m_AmountDisplayText.transform.parent.gameObject.SetActive(true);
            ShowElevatorStorageData();
        }

        private void OnDestroy()
        {
            GameUtil.Messenger.RemoveListener("IDLEX_GUIDE_KEY_ELEVATOR_FIRST_FINISH",OnElevatorFirstFinish);
        }
    }
}
