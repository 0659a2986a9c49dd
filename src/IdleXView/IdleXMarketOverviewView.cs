/*
 * Popup for the manager overview with an "activate all" button. Awake logs the open event,
 * registers the UI name, subscribes InitActiveBtn to the skill-change event of every assigned
 * manager (customer, elevator and each business) and sets the button state. The button is enabled
 * while at least one assigned manager has SkillEffectTime 0, and pressing it calls
 * StartSkillEffect on every assigned manager. OnDestroy detaches by reading the same assignments
 * again, and CloseAction forwards to AfterCloseMarketView.
 */
using UnityEngine;
using UnityEngine.UI;
using IdleXRoot;
using System;
using IdleXGameData;
using IdleXModel;

namespace IdleXView
{
    public class IdleXMarketOverviewView : IdleXBasePopupUIView
    {
        /// <summary>
        /// Interactable only while some assigned manager's skill is ready, as computed in
        /// InitActiveBtn.
        /// </summary>
        [SerializeField] Button m_BtnActiveAll;
        
        void Awake()
        {
            EventLogger.Instance.LogEvent("dialog_overview", "action", "use");
            SetUIName("ManagerView/IdleXMarketOverView");
            InitActiveBtnEvent();
            InitActiveBtn();
        }

        void InitActiveBtnEvent()
        {
            m_BtnActiveAll.onClick.AddListener(ActiveAllManager);
            // A null assignment means no manager in that slot, so nothing is subscribed.
            if (IdleXUserDataController.Instance.GetUserData().ManagerDataModel.AssignCustomerManagerData != null)
            {
                IdleXUserDataController.Instance.GetUserData().ManagerDataModel.AssignCustomerManagerData.OnSkillEffectChange += InitActiveBtn;
            }
           
            if (IdleXUserDataController.Instance.GetUserData().ManagerDataModel.AssignElevatorManagerData != null)
            {
                IdleXUserDataController.Instance.GetUserData().ManagerDataModel.AssignElevatorManagerData.OnSkillEffectChange += InitActiveBtn;
            }
            
            // Entries whose Value is null are businesses without a manager and are skipped.
            foreach (var manager in IdleXUserDataController.Instance.GetUserData().ManagerDataModel.AssignWorkerManagerDataList)
            {
                if (manager.Value != null)
                {
                    manager.Value.OnSkillEffectChange += InitActiveBtn;
                }
            }
        }

        // ReSharper disable once UnusedMember.Local
        void OnDestroy()
        {
            // Assignments are read again here, so the handlers removed are those of the managers
            // assigned at destroy time.
            if (IdleXUserDataController.Instance.GetUserData().ManagerDataModel.AssignCustomerManagerData != null)
            {
                IdleXUserDataController.Instance.GetUserData().ManagerDataModel.AssignCustomerManagerData.OnSkillEffectChange -= InitActiveBtn;
            }

            if (IdleXUserDataController.Instance.GetUserData().ManagerDataModel.AssignElevatorManagerData != null)
            {
                IdleXUserDataController.Instance.GetUserData().ManagerDataModel.AssignElevatorManagerData.OnSkillEffectChange -= InitActiveBtn;
            }

            foreach (var manager in IdleXUserDataController.Instance.GetUserData().ManagerDataModel.AssignWorkerManagerDataList)
            {
                if (manager.Value != null)
                {
                    manager.Value.OnSkillEffectChange -= InitActiveBtn;
                }
            }
        }


        void InitActiveBtn()
        {
            var canActive = false;
            // Once canActive is true the later checks are skipped; e.g. a ready customer manager
            // enables the button regardless of the others.
            if (!canActive && IdleXUserDataController.Instance.GetUserData().ManagerDataModel.AssignCustomerManagerData != null && IdleXUserDataController.Instance.GetUserData().ManagerDataModel.AssignCustomerManagerData.SkillEffectTime == 0)
            {
                canActive = true;
            }
            if (!canActive && IdleXUserDataController.Instance.GetUserData().ManagerDataModel.AssignElevatorManagerData != null && IdleXUserDataController.Instance.GetUserData().ManagerDataModel.AssignElevatorManagerData.SkillEffectTime == 0)
            {
                canActive = true;
            }
            foreach (var manager in IdleXUserDataController.Instance.GetUserData().ManagerDataModel.AssignWorkerManagerDataList)
            {
                // ReSharper disable once InvertIf
                if (!canActive && manager.Value != null && manager.Value.SkillEffectTime == 0)
                {
                    canActive = true;
                }
            }
            // With no assigned managers at all the button stays disabled.
            m_BtnActiveAll.interactable = canActive;
        }

        void ActiveAllManager()
        {
            HQSound.PlaySound("IdleXButtonSound");
            EventLogger.Instance.LogEvent("dialog_overview", "action", "activate_all");
            GameUtil.IdleXXiBehaviorTrackHelper.Instance.TrackBaseEvent("click_activate_all");
            // StartSkillEffect is called on each assigned manager without checking SkillEffectTime
            // here.
            if (IdleXUserDataController.Instance.GetUserData().ManagerDataModel.AssignCustomerManagerData != null)
            {
                IdleXUserDataController.Instance.GetUserData().ManagerDataModel.AssignCustomerManagerData.StartSkillEffect(IdleXGameDataController.Instance);
            }
            if (IdleXUserDataController.Instance.GetUserData().ManagerDataModel.AssignElevatorManagerData != null)
            {
                IdleXUserDataController.Instance.GetUserData().ManagerDataModel.AssignElevatorManagerData.StartSkillEffect(IdleXGameDataController.Instance);
            }

            foreach (var manager in IdleXUserDataController.Instance.GetUserData().ManagerDataModel.AssignWorkerManagerDataList)
            {
                if (manager.Value != null)
                {
                    manager.Value.StartSkillEffect(IdleXGameDataController.Instance);
                }
            }
        }

        /// <summary>
        /// Overrides the base popup's close hook to notify the opener.
        /// </summary>
        protected override void CloseAction()
        {
            // No callback may be set, so it is invoked only when present.
            if (AfterCloseMarketView != null)
            {
                AfterCloseMarketView();
            }
        }

        /// <summary>
        /// Set by whoever opens this popup; null means closing runs nothing extra.
        /// </summary>
        public Action AfterCloseMarketView;
    }
}
