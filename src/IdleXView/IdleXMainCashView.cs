/*
 * Shows the player's current cash in the main view and keeps it in step with the user data
 * controller's OnCashChanged event. The add-cash control stays hidden until the
 * first-worker-unlock guide step is Complete. If that step is not done at Start, the view waits
 * for the matching Messenger message, then reveals the control and wires its button. Subscriptions
 * are made in Awake and removed in OnDestroy.
 */
using GameUtil;
using IdleXGameData;
using IdleXModel;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace IdleXView
{
    public class IdleXMainCashView : MonoBehaviour
    {
        [SerializeField]
        private TextMeshProUGUI m_TxtCurrentCash;

        [SerializeField]
        private Button m_BtnAddCash;
        [SerializeField]
        private GameObject m_ObjAdd;

        private void Awake()
        {
            Singleton<IdleXUserDataController>.Instance.OnCashChanged += OnCashChanged;
        }

        private void Start()
        {
            InitCashData();
        }

        private void OnDestroy()
        {
            Singleton<IdleXUserDataController>.Instance.OnCashChanged -= OnCashChanged;
            Messenger.RemoveListener("IDLEX_GUIDE_ONCE_KEY_WORKER_FIRST_UNLOCK_TO_TWO", OnUnlockWorkerToTwo);
        }

        /// <summary>
        /// Clicking opens the store popup. Through AfterFinishedInit, the store scrolls to the cash
        /// section only after it has finished its own setup.
        /// </summary>
        private void AddBtnListener()
        {
            m_BtnAddCash.onClick.AddListener(() =>
            {
                HQSound.PlaySound("IdleXButtonSound");
                var storeView = IdleXWindowManager.ShowPopupView("StoreView/IdleXStoreView").GetComponent<IdleXStoreView>();
                storeView.AfterFinishedInit = () =>
                    {
                        storeView.MoveToCash();
                    };
            });
        }

        private void InitCashData()
        {
            // This runs once, from Start. Either the guide is already done and the button is wired
            // now, or wiring waits for OnUnlockWorkerToTwo, so the click listener is added a
            // single time.
            if (Singleton<IdleXUserDataController>.Instance.GetUserCommonData().GuideOnceDataModel.GetGuidState("IDLEX_GUIDE_ONCE_KEY_FIRST_WORKER_UNLOCK_TO_TWO") == GuideState.Complete)
            {
                m_ObjAdd.SetActive(true);
                AddBtnListener();
            }
            else
            {
                m_ObjAdd.SetActive(false);
                Messenger.AddListener("IDLEX_GUIDE_ONCE_KEY_WORKER_FIRST_UNLOCK_TO_TWO", OnUnlockWorkerToTwo);
            }

            // FloorMinifyFormat is used here and in OnCashChanged, so the label reads the same way
            // at start and after updates.
            m_TxtCurrentCash.text = NumberUnit.FloorMinifyFormat(Singleton<IdleXUserDataController>.Instance.GetUserCommonData().GetCurrentCash());
        }

        private void OnCashChanged()
        {
            m_TxtCurrentCash.text = NumberUnit.FloorMinifyFormat(Singleton<IdleXUserDataController>.Instance.GetUserCommonData().GetCurrentCash());
        }

        private void OnUnlockWorkerToTwo()
        {
            m_ObjAdd.SetActive(true);
            AddBtnListener();
            // Unsubscribing after the first message stops a repeated message from adding a second
            // click listener.
            Messenger.RemoveListener("IDLEX_GUIDE_ONCE_KEY_WORKER_FIRST_UNLOCK_TO_TWO", OnUnlockWorkerToTwo);
        }
    }
}
