/*
 * Shows one active income-boost prop in a list as its multiplier and remaining time. Init stores
 * the prop type, fills both texts, then subscribes to the user data controller's remaining-time
 * and used-out events. The row redraws its timer only for events of its own type and destroys its
 * own GameObject when that prop runs out; OnDestroy detaches both handlers.
 */
using IdleXGameData;
using IdleXModel;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace IdleXView
{
    public class IdleXBoostOverItem : MonoBehaviour
    {
        [SerializeField] private GameObject m_IconObj;
        [SerializeField] private TextMeshProUGUI m_IncomeText;
        [SerializeField] private TextMeshProUGUI m_RemainTimeText;

        private TypeOfProp mCurType;

        public void Init(TypeOfProp type)
        {
            mCurType = type;
            SetIncomeText();
            SetRemainTimeText();
            IdleXUserDataController.Instance.OnPropRemainTimeChange += OnPropRemainTimeChange;
            IdleXUserDataController.Instance.OnUseOutProp += OnUseOutProp;
        }

        public void HideIcon()
        {
            m_IconObj.SetActive(false);
        }
        // ReSharper disable once UnusedMember.Local
        void OnDestroy()
        {
            IdleXUserDataController.Instance.OnPropRemainTimeChange -= OnPropRemainTimeChange;
            IdleXUserDataController.Instance.OnUseOutProp -= OnUseOutProp;
        }

        private void OnUseOutProp(TypeOfProp type)
        {
            // Every row subscribes to the same controller event, so events for other prop types
            // are ignored here.
            if (type == mCurType)
            {
                Destroy(gameObject);
            }
        }

        void OnPropRemainTimeChange(TypeOfProp type)
        {
            if (type == mCurType)
            {
                SetRemainTimeText();
            }
        }

        void SetIncomeText()
        {
            // The multiplier is the enum's integer value, e.g. a type whose value is 2 shows "2x
            // Income Boost".
            m_IncomeText.text = ((int)mCurType) + "x Income Boost";
        }

        void SetRemainTimeText()
        {
            var infos = IdleXUserDataController.Instance.GetUserCommonData().UserPropModel.UsingProps;
            // Reads the remaining time stored for this row's type in UsingProps and formats it
            // with TimeFormat.
            m_RemainTimeText.text = GameUtil.NumberUnit.TimeFormat(infos[mCurType]);
        }
    }
}
