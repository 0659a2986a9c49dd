/*
 * Shows the player's super cash in the main view; the balance background doubles as a button that
 * opens the store at its diamond section. Before the first-worker-unlock guide step is Complete,
 * the balance shows only when super cash is above zero, and the add-cash marker stays hidden. The
 * view then waits for the matching Messenger message to switch to the full state. The user data
 * controller's OnSuperCashChanged event keeps the number current, and both subscriptions are
 * dropped in OnDestroy.
 */
using GameUtil;
using IdleXGameData;
using IdleXModel;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace IdleXView
{
    public class IdleXMainSuperCashView : MonoBehaviour
    {
        [SerializeField]
        private GameObject m_GOBG;

        [SerializeField]
        private GameObject m_GOIcon;

        [SerializeField]
        private TextMeshProUGUI m_TxtCurrentCash;

        [SerializeField]
        private GameObject m_ObjAddCash;

        private void Awake()
        {
            Singleton<IdleXUserDataController>.Instance.OnSuperCashChanged += OnSuperCashChanged;
        }

        private void Start()
        {
            InitSuperCashData();
        }

        private void AddBtnListener()
        {
            // The Button is fetched from the background object, so tapping anywhere on the balance
            // opens the store. MoveToDiamond runs through AfterFinishedInit once the store has set
            // itself up.
            m_GOBG.GetComponent<Button>().onClick.AddListener(() =>
            {
                HQSound.PlaySound("IdleXButtonSound");
                var storeView = IdleXWindowManager.ShowPopupView("StoreView/IdleXStoreView").GetComponent<IdleXStoreView>();
                storeView.AfterFinishedInit = () =>
                    {
                        storeView.MoveToDiamond();
                    };
            });
        }

        private void OnDestroy()
        {
            Singleton<IdleXUserDataController>.Instance.OnSuperCashChanged -= OnSuperCashChanged;
            Messenger.RemoveListener("IDLEX_GUIDE_ONCE_KEY_WORKER_FIRST_UNLOCK_TO_TWO", OnUnlockWorkerToTwo);
        }

        private void InitSuperCashData()
        {
            // With the guide done, all parts show and the button is wired even when the balance is
            // zero.
            if (Singleton<IdleXUserDataController>.Instance.GetUserCommonData().GuideOnceDataModel.GetGuidState("IDLEX_GUIDE_ONCE_KEY_FIRST_WORKER_UNLOCK_TO_TWO") == GuideState.Complete)
            {
                m_GOBG.SetActive(true);
                m_GOIcon.SetActive(true);
                m_ObjAddCash.SetActive(true);
                AddBtnListener();
                m_TxtCurrentCash.text = NumberUnit.MinifyFormat(Singleton<IdleXUserDataController>.Instance.GetUserCommonData().SuperCash);
            }
            else
            {
                // Before the guide, the balance is shown only if it is positive, and the button
                // isn't wired, so tapping does nothing until OnUnlockWorkerToTwo runs.
                if (Singleton<IdleXUserDataController>.Instance.GetUserCommonData().SuperCash > 0)
                {
                    m_GOBG.SetActive(true);
                    m_GOIcon.SetActive(true);
                    m_TxtCurrentCash.text = NumberUnit.MinifyFormat(Singleton<IdleXUserDataController>.Instance.GetUserCommonData().SuperCash);
                }
                else
                {
                    m_GOBG.SetActive(false);
                    m_GOIcon.SetActive(false);
                }

                m_ObjAddCash.SetActive(false);
                Messenger.AddListener("IDLEX_GUIDE_ONCE_KEY_WORKER_FIRST_UNLOCK_TO_TWO", OnUnlockWorkerToTwo);
            }
        }

        private void OnSuperCashChanged()
        {
            // Reads the guide state from GetUserData().GuideDataModel under its own key. While
            // that step isn't Complete and super cash is positive, a hidden balance is revealed;
            // nothing here hides it again, and the text updates in every case.
            if (Singleton<IdleXUserDataController>.Instance.GetUserData().GuideDataModel.GetGuidState("IDLEX_GUIDE_KEY_FIRST_WORKER_UNLOCK_TO_TWO") != GuideState.Complete
                && Singleton<IdleXUserDataController>.Instance.GetUserCommonData().SuperCash > 0)
            {
                m_GOBG.SetActive(true);
                m_GOIcon.SetActive(true);
            }

            m_TxtCurrentCash.text = NumberUnit.MinifyFormat(Singleton<IdleXUserDataController>.Instance.GetUserCommonData().SuperCash);
        }

        private void OnUnlockWorkerToTwo()
        {
            m_GOBG.SetActive(true);
            m_GOIcon.SetActive(true);
            m_ObjAddCash.SetActive(true);
            AddBtnListener();
            m_TxtCurrentCash.text = NumberUnit.MinifyFormat(Singleton<IdleXUserDataController>.Instance.GetUserCommonData().SuperCash);
            // Removing itself after the first message stops later messages from wiring the click
            // listener again.
            Messenger.RemoveListener("IDLEX_GUIDE_ONCE_KEY_WORKER_FIRST_UNLOCK_TO_TWO", OnUnlockWorkerToTwo);
        }
    }
}
