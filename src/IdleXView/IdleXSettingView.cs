/*
 * Shows the saved music and sound settings in two toggles when the popup starts. After that, each
 * toggle change plays the button sound and passes the new state to the user data controller.
 */
using IdleXGameData;
using UnityEngine;
using UnityEngine.UI;

namespace IdleXView
{
    /// <summary>
    /// Music and sound switches that show the saved state and change it.
    /// </summary>
    public class IdleXSettingView : IdleXBasePopupUIView
    {
        [SerializeField] private Toggle m_MusicToggle;
        [SerializeField] private Toggle m_SoundToggle;

        void Awake()
        {
            SetUIName("Settingview/IdleXSettingView");
        }

        void Start()
        {
            // isOn is set before the listeners are added, so loading the saved state does not run
            // the handlers below.
            var userData = Singleton<IdleXUserDataController>.Instance.GetUserCommonData();
            m_MusicToggle.isOn = userData.IsMusicOn;
            m_SoundToggle.isOn = userData.IsSoundOn;
            m_MusicToggle.onValueChanged.AddListener(isOn =>
            {
                HQSound.PlaySound("IdleXButtonSound");
                Singleton<IdleXUserDataController>.Instance.ChangeMusicState(isOn);
            });
            m_SoundToggle.onValueChanged.AddListener(isOn =>
            {
                Singleton<IdleXUserDataController>.Instance.ChangeSoundState(isOn);
                HQSound.PlaySound("IdleXButtonSound");
            });
        }
    }
}
