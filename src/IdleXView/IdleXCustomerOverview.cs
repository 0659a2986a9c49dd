/*
 * Shows the customer total per second in a label and sets up the manager overview item, both fed
 * from the assigned customer manager read once in Awake. The label is recomputed each time that
 * manager raises its skill-effect change event, and the handler is removed in OnDestroy.
 */
using UnityEngine;
using TMPro;
using IdleXGameData;
using GameUtil;
using IdleXModel;

namespace IdleXView
{
    public class IdleXCustomerOverview : MonoBehaviour
    {
        [SerializeField] TextMeshProUGUI m_TxtTotal;
        [SerializeField] IdleXManagerOverviewItem mManagerOverviewItem;
        private IdleXCustomerData mCustomerData;
        private IdleXManagerData mManagerData;
        private void Awake()
        {
            mCustomerData = IdleXUserDataController.Instance.GetUserData().CustomerDataModel.CustomerData;
            mManagerData = IdleXUserDataController.Instance.GetUserData().ManagerDataModel.AssignCustomerManagerData;
            // The assigned manager may be null. In that case nothing is subscribed, and null is
            // still passed to GetTotalCustom and to the overview item. The reference is fixed at
            // Awake, so a manager assigned later is not picked up here.
            if (mManagerData != null)
            {
                mManagerData.OnSkillEffectChange += InitView;
            }
            InitView();
            InitManagerItem();
        }

        private void OnDestroy()
        {
            if (mManagerData != null)
            {
                mManagerData.OnSkillEffectChange -= InitView;
            }
        }

        private void InitView()
        {
            m_TxtTotal.text = mCustomerData.GetTotalCustom(mManagerData).MinifyFormat() + "/s";
        }

        private void InitManagerItem()
        {
            mManagerOverviewItem.InitView(mManagerData, ManagerType.Customer, 1);
        }

    }
}
