/*
 * Confirmation popup for using a prop, which also drives the second step of a one-time tutorial.
 * Init fills the texts and icons, hooks up the back and use buttons, and then checks the stored
 * guide state. A guide that has not started waits for the broadcast sent when the player first
 * taps a prop card's use button, while a guide already in progress shows its pointer at once.
 * Confirming during the guide completes the pointer and broadcasts the next guide key.
 */
using IdleXModel;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using IdleXRoot;
using GameUtil;
using IdleXGameData;

namespace IdleXView
{
    public class IdleXConfirmUseView : MonoBehaviour
    {

        [SerializeField]
        private Button m_BackBtn;
        [SerializeField]
        private Button m_UseBtn;
        [SerializeField]
        private TextMeshProUGUI m_DescriptionText;

        [SerializeField]
        private Image m_PropTxtImg;
        [SerializeField]
        private Image m_IconImg;

        /// <summary>
        /// Set by whoever opens the popup; it is invoked on every click of the use button.
        /// </summary>
        public Action OnClickUse;

        /// <summary>
        /// Pointer created by ShowGuide; it is cleared after completion so that SetComplete runs
        /// only once.
        /// </summary>
        private IdleXGuideIcon m_GuideIcon;

        public void Init(TypeOfProp type, string description, Sprite icon)
        {
            m_DescriptionText.text = description;
            m_PropTxtImg.sprite = MonoSingleton<IdleXPropsSystemController>.Instance.GetGamePropIcon(type);
            m_IconImg.sprite = icon;
            AddBtnsListener();
            InitGuide();
        }

        private void AddBtnsListener()
        {
            m_BackBtn.onClick.AddListener(ExitView);
            m_UseBtn.onClick.AddListener(() => {
                HQSound.PlaySound("IdleXButtonSound");
                OnClickUse?.Invoke();
            });
        }

        public void ExitView()
        {
            HQSound.PlaySound("IdleXButtonSound");
            IdleXWindowManager.CloseView("PropsView/IdleXConfirmUseView");
        }
        
                #region IdleXGuide
        private void InitGuide()
        {
            switch (IdleXUserDataController.Instance.GetUserCommonData().GuideOnceDataModel.GetGuidState("IDLEX_GUIDE_ONCE_KEY_FIRST_CONFIRM_USE_PROP_ITEM"))
            {
                case GuideState.NotStart:
                    // IdleXNoUsedPropItem broadcasts this key after calling ShowUsePropView, so an
                    // instance initialised during that call is already listening.
                    Messenger.AddListener("IDLEX_GUIDE_ONCE_KEY_FIRST_USE_PROP_ITEM", OnFirstUsePropItem);
                    break;
                case GuideState.Guiding:
                    ShowGuide();
                    break;
            }
        }

        private void ShowGuide()
        {
            GameObject guideIconObj = Instantiate(AssetUtils.GetPrefabView("GuideView/IdleXGuideIcon"));
            m_GuideIcon = guideIconObj.GetComponent<IdleXGuideIcon>();
            m_GuideIcon.Init("IDLEX_GUIDE_ONCE_KEY_FIRST_CONFIRM_USE_PROP_ITEM", m_UseBtn.GetComponent<RectTransform>());
            // Added beside the normal use listener, so the first confirmed use both raises
            // OnClickUse and advances the guide.
            m_UseBtn.onClick.AddListener(OnFirstConfirmUsePropItem);
        }

        private void OnFirstUsePropItem()
        {
            // Saved as Guiding before the pointer appears, so a reopened popup resumes through the
            // Guiding branch of InitGuide.
            IdleXUserDataController.Instance.GetUserCommonData().GuideOnceDataModel.SetGuidState("IDLEX_GUIDE_ONCE_KEY_FIRST_CONFIRM_USE_PROP_ITEM", GuideState.Guiding);
            ShowGuide();
            Messenger.RemoveListener("IDLEX_GUIDE_ONCE_KEY_FIRST_CLICK_PROP", OnFirstUsePropItem);
        }

        private void OnFirstConfirmUsePropItem()
        {
            HQSound.PlaySound("IdleXButtonSound");
            if (m_GuideIcon)
            {
                m_GuideIcon.SetComplete();
                m_GuideIcon = null;
            }
            Messenger.Broadcast("IDLEX_GUIDE_ONCE_KEY_FIRST_CONFIRM_USE_PROP_ITEM");
            // Removes itself, so later clicks only perform the use.
            m_UseBtn.onClick.RemoveListener(OnFirstConfirmUsePropItem);
        }

        private void OnDestroy()
        {
            Messenger.RemoveListener("IDLEX_GUIDE_ONCE_KEY_FIRST_USE_PROP_ITEM", OnFirstUsePropItem);
        }
        #endregion
    }
}
