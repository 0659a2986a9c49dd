/*
 * Card in the active-props grid showing a prop's icon and remaining time or, through InitEmpty, a
 * clickable placeholder with the icon and timer hidden. A card made by Init listens for
 * remaining-time changes to refresh the timer for its own type, and destroys itself when that type
 * is used up; OnDestroy drops both subscriptions.
 */
using UnityEngine;
using IdleXModel;
using GameUtil;
using UnityEngine.UI;
using TMPro;
using IdleXGameData;
using IdleXRoot;

namespace IdleXView
{
    public class IdleXUsingPropItem : MonoBehaviour
    {
        [SerializeField]
        private Image m_BoostImg;
        [SerializeField]
        private Button m_BtnMask;
        [SerializeField]
        private GameObject m_GOTime;
        [SerializeField]
        private TextMeshProUGUI m_RemainTimeText;
        private TypeOfProp mPropType;


        #region Init
        public void Init(TypeOfProp propType)
        {
            mPropType = propType;
            SetIconImg(propType);
            SetRemainTimeText();
            // These subscriptions are made only here, not in InitEmpty; OnDestroy's removal does
            // no harm for the placeholder, since removing a handler that was never added changes
            // nothing.
            IdleXUserDataController.Instance.OnPropRemainTimeChange += OnPropRemainTimeChange;
            IdleXUserDataController.Instance.OnUseOutProp += OnUseOutProp;
        }

        public void InitEmpty(System.Action addAction)
        {
            // Clears earlier runtime listeners, so a card used as a placeholder keeps a single
            // click action.
            m_BtnMask.onClick.RemoveAllListeners();
            m_BtnMask.gameObject.SetActive(true);
            m_BtnMask.onClick.AddListener(() => {
                HQSound.PlaySound("IdleXButtonSound");
                addAction?.Invoke(); });
            m_BoostImg.gameObject.SetActive(false);
            m_GOTime.SetActive(false);
        }
        #endregion

        private void OnDestroy()
        {
            IdleXUserDataController.Instance.OnPropRemainTimeChange -= OnPropRemainTimeChange;
            IdleXUserDataController.Instance.OnUseOutProp -= OnUseOutProp;
        }

        private void SetIconImg(TypeOfProp propType)
        {
            m_BtnMask.gameObject.SetActive(false);
            m_BoostImg.gameObject.SetActive(true);
            // The sprite name is built from the enum's integer value.
            m_BoostImg.sprite = SpriteLoadHelper.LoadSprite("GameView", "ix_game_prop_" + (int)propType);
            m_GOTime.SetActive(true);
        }

        private void OnPropRemainTimeChange(TypeOfProp type)
        {
            // Every card receives every change, so each card filters for its own type.
            if (type == mPropType)
            {
                SetRemainTimeText();
            }
        }
        private void SetRemainTimeText()
        {
            var usingPropsDic = IdleXUserDataController.Instance.GetUserCommonData().UserPropModel.UsingProps;
            m_RemainTimeText.text = NumberUnit.TimeFormat(usingPropsDic[mPropType]);
        }

        private void OnUseOutProp(TypeOfProp type)
        {
            if (type == mPropType)
            {
                Destroy(gameObject);
            }
        }
    }
}
