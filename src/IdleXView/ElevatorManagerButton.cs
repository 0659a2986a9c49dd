/*
 * Shows the elevator's assigned manager on the inherited upgrade button, and opens the manager
 * popup for elevator hiring when the button is tapped. Start draws the current state, adds the
 * click handler and subscribes to the elevator-manager change event, which redraws the button.
 * OnDestroy unsubscribes from that event.
 */
using IdleXGameData;
using IdleXModel;
using UnityEngine;
using UnityEngine.UI;

namespace IdleXView
{
    public class ElevatorManagerButton : IdleXManagerButton
    {
        private void Start()
        {
            InitManagerImage();
            this.AddUpdateClickListener();
            Singleton<IdleXUserDataController>.Instance.OnElevatorManagerChanged += this.OnElevatorManagerChanged;
        }

        private void OnDestroy()
        {
            base.OnDestroy();
            Singleton<IdleXUserDataController>.Instance.OnElevatorManagerChanged -= this.OnElevatorManagerChanged;
        }

        /// <summary>
        /// Both indices are ignored; each change redraws from the current assignment.
        /// </summary>
        private void OnElevatorManagerChanged(int addIndex,int removeIndex)
        {
            InitManagerImage();
        }

        protected override void InitManagerImage()
        {
            if (!CanShowManager())
            {
                m_BtnUpgrade.gameObject.SetActive(false);
                return;
            }
            else
            {
                m_BtnUpgrade.gameObject.SetActive(true);
            }
            // The previous animation is destroyed on every redraw before the assignment is
            // checked, so only one exists at a time and unassigning leaves none.
            if (mSkeletonGraphic)
            {
                Destroy(mSkeletonGraphic.gameObject);
            }
            IdleXManagerData manager = Singleton<IdleXUserDataController>.Instance.GetUserData().ManagerDataModel.AssignElevatorManagerData;
            // With no manager the plain button image shows. With one, the image is made fully
            // transparent and a Spine prefab chosen by the manager's level, parented under this
            // button, draws the manager instead.
            if (manager == null)
            {
                m_BtnUpgrade.image.color = Color.white;
            }
            else
            {
                m_BtnUpgrade.image.color = new Color(1, 1, 1, 0);
                mSkeletonGraphic = Instantiate(AssetUtils.GetGame("ManagerSpine" + (int)manager.Level, "GameView/Manager"), transform).GetComponent<Spine.Unity.SkeletonGraphic>();
                RefreshSkillUI(manager);
            }
        }

        private void AddUpdateClickListener()
        {
            m_BtnUpgrade.onClick.AddListener(() =>
            {
                HQSound.PlaySound("IdleXButtonSound");
                Singleton<EventLogger>.Instance.LogEvent("main_scene", "click", "manager_E");
                // The popup's IdleXManagerView gets the elevator hire type first and is
                // initialised after that.
                GameObject managerView = IdleXWindowManager.ShowGamePopupView("ManagerView/IdleXManagerView" , true);
                managerView.GetComponent<IdleXManagerView>().HireManagerType = ManagerType.Elevator;
                managerView.GetComponent<IdleXManagerView>().InitView();
            });
        }
    }
}
