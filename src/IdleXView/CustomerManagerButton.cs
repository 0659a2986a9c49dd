/*
 * Shows the assigned customer manager on this button as a Spine animation, or the plain white
 * button image when none is assigned. The picture is rebuilt at start and on each customer manager
 * change reported by the user data, and a click opens the manager popup for the customer type.
 */
using IdleXGameData;
using IdleXModel;
using Spine.Unity;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace IdleXView
{
    public class CustomerManagerButton : IdleXManagerButton
    {
        void Start()
        {
            InitManagerImage();
            AddUpdateClickListener();

            // Unsubscribed in OnDestroy so a destroyed button is not redrawn.
            IdleXUserDataController.Instance.OnCustomerManagerChanged += OnCustomerManagerChanged;
        }

        void OnDestroy()
        {
            base.OnDestroy();

            IdleXUserDataController.Instance.OnCustomerManagerChanged -= OnCustomerManagerChanged;
        }

        /// <summary>
        /// Both indices are ignored; any change rebuilds the whole picture.
        /// </summary>
        void OnCustomerManagerChanged(int addIndex, int removeIndex)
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
            m_BtnUpgrade.gameObject.SetActive(true);

            // The old animation is removed first so repeated rebuilds leave only one on the
            // button.
            if (mSkeletonGraphic)
            {
                Destroy(mSkeletonGraphic.gameObject);
            }

            var assignManager = IdleXUserDataController.Instance.GetUserData().ManagerDataModel.AssignCustomerManagerData;
            if (assignManager == null)
            {
                m_BtnUpgrade.image.color = Color.white;
            }
            else
            {
                // Alpha 0 hides the button image under the animation; the prefab name follows the
                // level, so level 2 loads ManagerSpine2.
                m_BtnUpgrade.image.color = new Color(1, 1, 1, 0);
                var spinePrefab = AssetUtils.GetGame("ManagerSpine" + (int)assignManager.Level, "GameView/Manager");
                var spineObj = Instantiate(spinePrefab, transform);
                mSkeletonGraphic = spineObj.GetComponent<SkeletonGraphic>();

                RefreshSkillUI(assignManager);
            }
        }

        void AddUpdateClickListener()
        {
            m_BtnUpgrade.onClick.AddListener(() =>
            {
                HQSound.PlaySound("IdleXButtonSound");
                EventLogger.Instance.LogEvent("main_scene", "click", "manager_S");

                var managerView = IdleXWindowManager.ShowGamePopupView("ManagerView/IdleXManagerView");
                var view = managerView.GetComponent<IdleXManagerView>();
                // The hire type is set before InitView so the view builds for customer managers.
                view.HireManagerType = IdleXModel.ManagerType.Customer;
                view.InitView();
            });
        }
    }
}
