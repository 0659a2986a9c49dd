/*
 * Shows the combined income multiplier returned by GetBoostNum, with or without video boost as
 * chosen in Init. The text is recomputed when a prop runs out or a new prop starts being used, and
 * OnDestroy detaches both handlers.
 */
using IdleXGameData;
using IdleXModel;
using IdleXRoot;
using TMPro;
using UnityEngine;

namespace IdleXView
{
    public class IdleXBoostTotalItem : MonoBehaviour
    {
        [SerializeField] private TextMeshProUGUI m_BoostTotalText;

        private bool mIsIncludeVideo;

        public void Init(bool isIncludeVideo)
        {
            mIsIncludeVideo = isIncludeVideo;
            SetBoostText();
            IdleXUserDataController.Instance.OnUseOutProp += OnUseOutProp;
            IdleXUserDataController.Instance.OnAddNewUsingProp += SetBoostText;
        }

        // ReSharper disable once UnusedMember.Local
        void OnDestroy()
        {
            IdleXUserDataController.Instance.OnUseOutProp -= OnUseOutProp;
            IdleXUserDataController.Instance.OnAddNewUsingProp -= SetBoostText;
        }

        private void OnUseOutProp(TypeOfProp type)
        {
            // The prop type is ignored: any prop running out changes the total.
            SetBoostText();
        }

        void SetBoostText()
        {
            m_BoostTotalText.text = MonoSingleton<IdleXPropsSystemController>.Instance.GetBoostNum(mIsIncludeVideo) + "x Income";
        }
    }
}
