/*
 * Card for one stack of unused props of a given type and duration, showing its icon, duration and
 * remaining count. Its use button opens the confirm-use flow and passes SetRemainCountText as the
 * callback, so the count refreshes afterwards and the card destroys itself when none remain.
 * StartGuide swaps in a one-time listener that opens the same flow, broadcasts the first-use guide
 * key and then restores the normal listener.
 */
using System;
using GameUtil;
using IdleXGameData;
using IdleXModel;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using IdleXRoot;

namespace IdleXView
{
    public class IdleXNoUsedPropItem : MonoBehaviour
    {
        [SerializeField]
        private TextMeshProUGUI m_RemainCountText;
        [SerializeField]
        private TextMeshProUGUI m_UseTimeText;
        [SerializeField] public Button _UseBtn;
        [SerializeField]
        private Image m_IconImg;
        private TypeOfProp mPropType;
        private int mUseTime;

        /// <summary>
        /// Called after the card destroys itself, so the owner can resize its grid.
        /// </summary>
        public Action AfterDestory;

        private IdleXGuideIcon m_GuideIcon;

        public void Init(TypeOfProp propType, int useTime)
        {
            mPropType = propType;
            mUseTime = useTime;
            SetIconImg();
            SetUseTimeText();
            SetRemainCountText();
            _UseBtn.onClick.AddListener(ShowUsePropView);
        }

        private void SetIconImg()
        {
            m_IconImg.sprite = MonoSingleton<IdleXPropsSystemController>.Instance.GetStorePropIcon(mPropType, mUseTime);
        }

        private void SetUseTimeText()
        {
            m_UseTimeText.text = NumberUnit.TimeFormat(mUseTime);
        }

        /// <summary>
        /// Also logs a dialog event on every call, including the call from Init.
        /// </summary>
        private void SetRemainCountText()
        {
            EventLogger.Instance.LogEvent("dialog_boosts", "action", "use");
            int remainCount = 0;
            // The count comes from a nested lookup, first by prop type and then by duration; a
            // missing entry leaves remainCount at 0.
            if (IdleXUserDataController.Instance.GetUserCommonData().UserPropModel.AllNoUsedProps.TryGetValue(mPropType, out var useTimeDic)
                && useTimeDic.TryGetValue(mUseTime, out remainCount))
            {
                m_RemainCountText.text = NumberUnit.MinifyFormat(remainCount) + " Left";
            }
            if (remainCount == 0)
            {
                // DestroyImmediate detaches the card at once, so a parent that counts children
                // inside AfterDestory already sees it gone.
                DestroyImmediate(gameObject);
                AfterDestory?.Invoke();
            }
        }

        private void ShowUsePropView()
        {
            HQSound.PlaySound("IdleXButtonSound");
            MonoSingleton<IdleXPropsSystemController>.Instance.ShowConfirmUseView(mPropType, mUseTime, m_IconImg.sprite, SetRemainCountText);
        }
        #region IdleXGuide
        public void StartGuide()
        {
            GameObject guideIconObj = Instantiate(AssetUtils.GetPrefabView("GuideView/IdleXGuideIcon"));
            m_GuideIcon = guideIconObj.GetComponent<IdleXGuideIcon>();
            m_GuideIcon.Init("IDLEX_GUIDE_ONCE_KEY_FIRST_USE_PROP_ITEM", _UseBtn.GetComponent<RectTransform>());
            Messenger.AddListener("IDLEX_GUIDE_ONCE_KEY_FIRST_USE_PROP_ITEM", OnFirstUsePropItem);
            // RemoveAllListeners clears only listeners added from code, dropping the
            // ShowUsePropView listener from Init before the guide listener goes in.
            _UseBtn.onClick.RemoveAllListeners();
            _UseBtn.onClick.AddListener(FirstUseBtnListener);

        }

        private void FirstUseBtnListener()
        {
            HQSound.PlaySound("IdleXButtonSound");
            ShowUsePropView();
            // This card also subscribes to the key, so the broadcast completes its own pointer
            // through OnFirstUsePropItem.
            Messenger.Broadcast("IDLEX_GUIDE_ONCE_KEY_FIRST_USE_PROP_ITEM");
            _UseBtn.onClick.RemoveAllListeners();
            _UseBtn.onClick.AddListener(ShowUsePropView);
        }

        private void OnFirstUsePropItem()
        {
            if (m_GuideIcon)
            {
                m_GuideIcon.SetComplete();
                m_GuideIcon = null;
            }
        }

        private void OnDestroy()
        {
            Messenger.RemoveListener("IDLEX_GUIDE_ONCE_KEY_FIRST_USE_PROP_ITEM", OnFirstUsePropItem);
        }

        #endregion
    }
}
