/*
 * Connects the elevator to the floors and manages the tutorial step that teaches the player to
 * click it. InitElevator registers each worker floor's storage place as a pickup point and this
 * view's storage as the drop-off. It then loads the elevator data, applies the current manager
 * state and hooks up the button and data events. The guide moves from NotStart (elevator hidden,
 * waiting for the first worker-finish message) to Guiding (elevator shown with a guide icon). The
 * first elevator run then completes the guide and broadcasts a message. OnDestroy removes the
 * singleton and messenger subscriptions.
 */
using System.Collections.Generic;
using GameUtil;
using IdleXGameData;
using IdleXModel;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace IdleXView
{
    public class IdleXElevatorView : MonoBehaviour
    {
        private const float WORKERVIEWITEMHEIGHT = 374f;
        [HideInInspector]
        public List<IdleXWorkerView> _WorkerViewList;

        [SerializeField]
        private IdleXGoodsStoragePlace m_GoodsStoragePlace;
        [SerializeField]
        private Button m_WorkingBtn;
        [SerializeField]
        private IdleXElevator m_Elevator;
        [SerializeField]
        private RectTransform m_GuideContainerTra;

        private IdleXGuideIcon m_GuideIcon;
        private IdleXManagerData mManagerData;

        public void InitElevator()
        {
            if (_WorkerViewList.Count > 0)
            {
                foreach (IdleXWorkerView workerView in _WorkerViewList)
                {
                    m_Elevator._PickUpPlaceList.Add(workerView._GoodsStoragePlace);
                }
            }

            m_Elevator._DropOffPlace = m_GoodsStoragePlace;
            
            m_GoodsStoragePlace.ShowElevatorStorageData();

            IdleXElevatorData elevatorData = Singleton<IdleXUserDataController>.Instance
                                                                               .GetUserData().ElevatorDataModel
                                                                               .ElevatorData;
            m_Elevator.RefreshData(elevatorData);
            // Passes dummy indices so that a manager who is already assigned puts the elevator
            // into auto mode at startup; the handler never reads either argument.
            OnElevatorManagerChanged(0, 0);

            m_WorkingBtn.onClick.AddListener(WorkingBtnListener);

            // This runs after every completed elevator run, but it only acts while a guide icon
            // exists.
            m_Elevator.OnFinishOnceWork += OnFirstFinishWork;
            
            Singleton<IdleXUserDataController>.Instance.OnElevatorUpgrade += OnLevelUp;
            Singleton<IdleXUserDataController>.Instance.OnElevatorManagerChanged += OnElevatorManagerChanged;

            InitGuide();
        }

        public void OnUnlockNewFloor(IdleXWorkerView workerView)
        {
            // Skips a floor that is already registered, so its storage place is never added twice
            // to the pickup list.
            if (_WorkerViewList.Contains(workerView))
            {
                return;
            }

            _WorkerViewList.Add(workerView);
            m_Elevator._PickUpPlaceList.Add(workerView._GoodsStoragePlace);
        }

        private void OnDestroy()
        {
            Singleton<IdleXUserDataController>.Instance.OnElevatorUpgrade -= OnLevelUp;
            Singleton<IdleXUserDataController>.Instance.OnElevatorManagerChanged -= OnElevatorManagerChanged;

            Messenger.RemoveListener("IDLEX_GUIDE_KEY_WORKER_FIRST_FINISH", WorkerFirstFinish);
            // mManagerData is set only after a manager has been assigned, so there may be no skill
            // subscription to remove.
            if (mManagerData != null)
            {
                mManagerData.OnSkillEffectChange -= OnLevelUp;
            }
        }

        private void OnLevelUp()
        {
            IdleXElevatorData elevatorData = Singleton<IdleXUserDataController>.Instance
                                                                               .GetUserData().ElevatorDataModel
                                                                               .ElevatorData;
            m_Elevator.RefreshData(elevatorData);
        }

        private void WorkingBtnListener()
        {
            HQSound.PlaySound("IdleXButtonSound");
            Singleton<EventLogger>.Instance.LogEvent("main_scene", "click", "elevator");
            
            // Clicks are ignored until the guide reaches Guiding; InitGuide also hides the
            // elevator in that state.
            if(Singleton<IdleXUserDataController>.Instance.GetUserData().GuideDataModel
                                                 .GetGuidState("IDLEX_GUIDE_KEY_FIRST_CLICK_ELEVATOR") == GuideState.NotStart)
            {
                return;
            }
            
            if(m_Elevator.IsWorking)
            {
                return;
            }

            // Hides the guide icon on the first real click, but the icon stays referenced until
            // OnFirstFinishWork completes it.
            if (m_GuideIcon)
            {
                m_GuideIcon.gameObject.SetActive(false);
            }
            m_Elevator.DoWorking();
        }

        /// <summary>
        /// When a manager is assigned, the view subscribes to that manager's skill changes so the
        /// elevator stats refresh, switches to auto and starts a run if the elevator is idle.
        /// Without a manager, only auto mode is turned off and any run in progress finishes.
        /// </summary>
        private void OnElevatorManagerChanged(int addIndex, int removeIndex)
        {
            if (Singleton<IdleXUserDataController>.Instance.GetUserData().ManagerDataModel.AssignElevatorManagerData != null)
            {
                mManagerData = Singleton<IdleXUserDataController>.Instance.GetUserData().ManagerDataModel.AssignElevatorManagerData;
                mManagerData.OnSkillEffectChange += OnLevelUp;
                m_Elevator.IsAuto = true;
                if (!m_Elevator.IsWorking)
                {
                    m_Elevator.DoWorking();
                }
            }
            else
            {
                m_Elevator.IsAuto = false;
            }
        }

        private void InitGuide()
        {
            GuideState guideState = Singleton<IdleXUserDataController>.Instance.GetUserData().GuideDataModel.GetGuidState(
                "IDLEX_GUIDE_KEY_FIRST_CLICK_ELEVATOR");

            switch (guideState)
            {
                case GuideState.NotStart:
                    m_Elevator.gameObject.SetActive(false);
                    // This listener is removed in WorkerFirstFinish after it fires once, and also
                    // in OnDestroy.
                    Messenger.AddListener("IDLEX_GUIDE_KEY_WORKER_FIRST_FINISH", WorkerFirstFinish);
                    break;
                case GuideState.Guiding:
                    m_Elevator.gameObject.SetActive(true);
                    m_GuideIcon = Instantiate(AssetUtils.GetPrefabView("GuideView/IdleXGuideIcon"))
                        .GetComponent<IdleXGuideIcon>();
                    m_GuideIcon.Init("IDLEX_GUIDE_KEY_FIRST_CLICK_ELEVATOR", m_GuideContainerTra, false);
                    break;
                case GuideState.Complete:
                    m_Elevator.gameObject.SetActive(true);
                    break;
            }
        }

        private void WorkerFirstFinish()
        {
            // The state is moved to Guiding before InitGuide is called again, so the rerun takes
            // the Guiding branch, which shows the elevator and creates the icon.
            Singleton<IdleXUserDataController>.Instance.GetUserData().GuideDataModel.SetGuidState(
                "IDLEX_GUIDE_KEY_FIRST_CLICK_ELEVATOR", GuideState.Guiding);
            InitGuide();
            Messenger.RemoveListener("IDLEX_GUIDE_KEY_WORKER_FIRST_FINISH", WorkerFirstFinish);
        }

        private void OnFirstFinishWork()
        {
            // m_GuideIcon is set only in the Guiding branch and is cleared here, so the completion
            // message is broadcast at most once per guide icon.
            if (m_GuideIcon)
            {
                m_GuideIcon.SetComplete();
                Messenger.Broadcast("IDLEX_GUIDE_KEY_ELEVATOR_FIRST_FINISH");
                m_GuideIcon = null;
            }
        }
    }
}
