/*
 * Keeps an in-scene skill button in step with the manager assigned to one slot: the customer slot,
 * the elevator slot, or one worker layer. InitManagerData reads the assigned manager and
 * subscribes to the controller's change event for that slot. InitManagerSkillEvent then subscribes
 * to that manager's skill countdown. Each change handler drops the old countdown subscription,
 * rereads the slot and redraws, and OnDestroy removes both kinds of subscription. The button is
 * shown only while the skill is idle; otherwise the time text shows the countdown.
 */
using GameUtil;
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace IdleXView
{
    public class IdleXManagerSkillButton : MonoBehaviour
    {
        [SerializeField] TextMeshProUGUI m_TxtTime;

        [SerializeField] IdleXManagerButton m_IdleXManagerButton;
        [SerializeField] Button m_BtnSkill;
        /// <summary>
        /// Null when the slot has no manager. The click handler's read relies on the button being
        /// hidden in that case.
        /// </summary>
        IdleXModel.IdleXManagerData mCurrentManagerData;
        [SerializeField] IdleXModel.ManagerType mManagerType;

        /// <summary>
        /// 1-based worker layer. It is used only when mManagerType is Worker, and must be set
        /// before InitView.
        /// </summary>
        public int WorkerLayer = 1;
        bool mIsAssigned;

        void Awake()
        {
            // With no type set in the inspector, or for a worker button, setup waits for InitView
            // so the caller can set the type and layer first.
            if (mManagerType == IdleXModel.ManagerType.None || mManagerType == IdleXModel.ManagerType.Worker)
            {
                return;
            }
            InitManagerData();
            RefreshUI();
        }

        /// <summary>
        /// Entry point for types that Awake skips. It should run once per button, because each call
        /// adds another change-event subscription.
        /// </summary>
        public void InitView()
        {
            InitManagerData();
            RefreshUI();
        }

        /// <summary>
        /// Subscribes only for Customer, Elevator and Worker; for any other type no data is read
        /// and no change event is subscribed.
        /// </summary>
        void InitManagerData()
        {
            switch (mManagerType)
            {
                case IdleXModel.ManagerType.Customer:
                    mCurrentManagerData = IdleXGameData.IdleXUserDataController.Instance.GetUserData().ManagerDataModel.AssignCustomerManagerData;
                    IdleXGameData.IdleXUserDataController.Instance.OnCustomerManagerChanged += OnCustomerManagerChanged;
                    break;
                case IdleXModel.ManagerType.Elevator:
                    mCurrentManagerData = IdleXGameData.IdleXUserDataController.Instance.GetUserData().ManagerDataModel.AssignElevatorManagerData;
                    IdleXGameData.IdleXUserDataController.Instance.OnElevatorManagerChanged += OnElevatorManagerChanged;
                    break;
                case IdleXModel.ManagerType.Worker:
                    // WorkerLayer is 1-based, so layer 1 reads index 0.
                    mCurrentManagerData = IdleXGameData.IdleXUserDataController.Instance.GetUserData().ManagerDataModel.AssignWorkerManagerDataList[WorkerLayer - 1];
                    IdleXGameData.IdleXUserDataController.Instance.OnWorkerManagerChanged += OnWorkerManagerChanged;
                    break;
            }

            InitManagerSkillEvent();
        }

        private void OnDestroy()
        {
            // Removes the countdown subscription first, then the change event, undoing both
            // subscriptions made in InitManagerData.
            DelectSkillCoroutineAction();
            switch (mManagerType)
            {
                case IdleXModel.ManagerType.Customer:
                    IdleXGameData.IdleXUserDataController.Instance.OnCustomerManagerChanged -= OnCustomerManagerChanged;
                    break;
                case IdleXModel.ManagerType.Elevator:
                    IdleXGameData.IdleXUserDataController.Instance.OnElevatorManagerChanged -= OnElevatorManagerChanged;
                    break;
                case IdleXModel.ManagerType.Worker:
                    IdleXGameData.IdleXUserDataController.Instance.OnWorkerManagerChanged -= OnWorkerManagerChanged;
                    break;
            }
        }

        /// <summary>
        /// Detaches from the current manager's countdown. It must run before mCurrentManagerData is
        /// replaced, or the old manager would keep driving this button.
        /// </summary>
        void DelectSkillCoroutineAction()
        {
            if (mCurrentManagerData != null)
            {
                mCurrentManagerData.OnSkillCoroutineAction -= OnSkillCoroutineAction;
            }
        }

        void InitManagerSkillEvent()
        {
            if (mCurrentManagerData != null)
            {
                mCurrentManagerData.OnSkillCoroutineAction += OnSkillCoroutineAction;
            }
        }

        /// <summary>
        /// The index arguments are ignored; the slot is simply reread from user data.
        /// </summary>
        void OnCustomerManagerChanged(int addIndex, int removeIndex)
        {
            DelectSkillCoroutineAction();
            mCurrentManagerData = IdleXGameData.IdleXUserDataController.Instance.GetUserData().ManagerDataModel.AssignCustomerManagerData;
            InitManagerSkillEvent();
            RefreshUI();
        }

        void OnElevatorManagerChanged(int addIndex, int removeIndex)
        {
            DelectSkillCoroutineAction();
            mCurrentManagerData = IdleXGameData.IdleXUserDataController.Instance.GetUserData().ManagerDataModel.AssignElevatorManagerData;
            InitManagerSkillEvent();
            RefreshUI();
        }

        void OnWorkerManagerChanged(int layer, int addIndex, int removeIndex)
        {
            // Changes to any other layer are ignored.
            if (layer == WorkerLayer)
            {
                DelectSkillCoroutineAction();
                mCurrentManagerData = IdleXGameData.IdleXUserDataController.Instance.GetUserData().ManagerDataModel.AssignWorkerManagerDataList[WorkerLayer - 1];

                InitManagerSkillEvent();
                RefreshUI();
            }
        }

        /// <summary>
        /// After rebinding the click handler, the countdown handler runs once with the current
        /// SkillEffectTime, or 0 with no manager. This makes the button and text match the current
        /// state at once instead of waiting for the next tick.
        /// </summary>
        void RefreshUI()
        {
            m_IdleXManagerButton.RefreshSkillUI(mCurrentManagerData);
            m_BtnSkill.onClick.RemoveAllListeners();
            m_BtnSkill.onClick.AddListener(() =>
            {
                HQSound.PlaySound("IdleXButtonSound", false, 1f);
                EventLogger.Instance.LogEvent("main_scene", "click", "manager_skills");
                mCurrentManagerData.StartSkillEffect(IdleXGameData.IdleXGameDataController.Instance);
            });
            OnSkillCoroutineAction(mCurrentManagerData == null ? 0 : mCurrentManagerData.SkillEffectTime);
        }

        /// <summary>
        /// The button is visible only for a manager whose skill is idle; with no manager or a
        /// running countdown it is hidden.
        /// </summary>
        void RefreshSkillButton()
        {
            if (mCurrentManagerData != null)
            {
                if (mCurrentManagerData.SkillEffectTime == 0)
                {
                    m_TxtTime.text = string.Empty;
                }
                m_IdleXManagerButton.RefreshSkillUI(mCurrentManagerData);
            }
            if (mCurrentManagerData != null && mCurrentManagerData.SkillEffectTime == 0)
            {
                m_BtnSkill.gameObject.SetActive(true);
                m_BtnSkill.image.sprite = GameUtil.SpriteLoadHelper.LoadSprite("ManagerView", "ix_manager_effect_" + mCurrentManagerData.SkillEffectId + "_enable");
            }
            else
            {
                m_BtnSkill.gameObject.SetActive(false);
            }
        }

        void OnSkillCoroutineAction(int seconds)
        {
            RefreshSkillButton();
            // The text takes the magnitude, so -65 and 65 both show "1m5s", and zero leaves no
            // text.
            RefreshSkillTimeText(Math.Abs(seconds));
        }

        /// <summary>
        /// Same format as the manager list item: 125 gives "2m5s" and 60 gives "1m".
        /// </summary>
        void RefreshSkillTimeText(int seconds)
        {
            m_TxtTime.text = (seconds / 60 > 0 ? (seconds / 60) + "m" : string.Empty) + (seconds % 60 > 0 ? (seconds % 60) + "s" : string.Empty);
        }
    }
}
