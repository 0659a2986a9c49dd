/*
 * Drives the top bar of the game screen: a button that opens the props panel, icons for props in
 * use, a boost multiplier label, and a slowly drifting cloud image. The prop button stays hidden
 * until the once-only guide for the second worker unlock is complete, either already at start or
 * later through a messenger event. Prop icons are rebuilt whenever the user data controller
 * reports a newly used prop, and they are removed one at a time as props run out. Subscriptions
 * made in Start are released in OnDestroy.
 */
using IdleXGameData;
using IdleXModel;
using IdleXRoot;
using System.Linq;
using UnityEngine.Events;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace IdleXView
{
    public class IdleXGameTopView : MonoBehaviour
    {
        [SerializeField] private TMPro.TextMeshProUGUI m_PropMulText;
        [SerializeField] private GameObject m_PropItemPrefabObj;
        [SerializeField] private Button m_BtnPropItemContent;
        [SerializeField] private Transform m_BtnPropItemContentTra;
        [SerializeField] private RawImage m_BigCloudImg;
        /// <summary>
        /// Maps each prop type to its icon so a single icon can be found and removed;
        /// Dictionary.Add throws on a duplicate key, so ShowProp clears the map before refilling
        /// it.
        /// </summary>
        private Dictionary<TypeOfProp, GameObject> mUsingPropDic = new Dictionary<TypeOfProp, GameObject>();

        private void Start()
        {
            if(Singleton<IdleXUserDataController>.Instance.GetUserCommonData().GuideOnceDataModel.GetGuidState("IDLEX_GUIDE_ONCE_KEY_FIRST_WORKER_UNLOCK_TO_TWO") == GuideState.Complete)
            {
                m_BtnPropItemContent.gameObject.SetActive(true);
                ShowProp();
            }
            else
            {
                m_BtnPropItemContent.gameObject.SetActive(false);
                // The handler removes itself after its first call, so the reveal happens only
                // once.
                GameUtil.Messenger.AddListener("IDLEX_GUIDE_ONCE_KEY_WORKER_FIRST_UNLOCK_TO_TWO", OnUnlockWorkerToTwo);
            }
            m_BtnPropItemContent.onClick.AddListener(() =>
            {
                IdleXWindowManager.GetView("MainView/IdleXMainView").GetComponentInChildren<IdleXMainBottomView>().OnPropsClick();
            });

            Singleton<IdleXUserDataController>.Instance.OnAddNewUsingProp += ShowProp;
            Singleton<IdleXUserDataController>.Instance.OnUseOutProp += OnUseOutProp;
        }

        private void FixedUpdate()
        {
            var uvRect = m_BigCloudImg.uvRect;
            // Shifts the texture offset by a fixed step each physics tick, so the drift speed
            // follows the fixed timestep rather than the frame rate; at Unity's default 0.02 s
            // step this is 0.005 UV units per second.
            uvRect.x += 0.0001f;
            m_BigCloudImg.uvRect = uvRect;
        }

        private void OnDestroy()
        {
            Singleton<IdleXUserDataController>.Instance.OnAddNewUsingProp -= ShowProp;
            Singleton<IdleXUserDataController>.Instance.OnUseOutProp -= OnUseOutProp;
            GameUtil.Messenger.RemoveListener("IDLEX_GUIDE_ONCE_KEY_WORKER_FIRST_UNLOCK_TO_TWO",OnUnlockWorkerToTwo);
        }

        private void ShowProp()
        {
            // Rebuilds from scratch, so repeated calls do not stack duplicate icons.
            ClearPropItem();
            // The label is refreshed even when no prop is in use, which blanks it whenever the
            // boost is 1 or less.
            SetPropMulText();
            var usingProp = Singleton<IdleXUserDataController>.Instance.GetUserCommonData().UserPropModel.UsingProps;
            if (usingProp.Count < 1)
            {
                return;
            }
            // Sorted by enum value so the icons are placed in a stable order.
            usingProp = usingProp.OrderBy(prop => (int)prop.Key).ToDictionary(k => k.Key, v => v.Value);
            foreach (var prop in usingProp)
            {
                GameObject propItem = Instantiate(m_PropItemPrefabObj, m_BtnPropItemContentTra);
                propItem.GetComponent<Image>().sprite = MonoSingleton<IdleXPropsSystemController>.Instance.GetGamePropIcon(prop.Key);
                // Each icon is inserted at sibling index 1, ahead of the icons added before it, so
                // the final order is reversed: props A, B, C end up as the first existing child,
                // then C, B, A.
                propItem.transform.SetSiblingIndex(1);
                mUsingPropDic.Add(prop.Key, propItem);
            }
        }

        private void OnUseOutProp(TypeOfProp type)
        {
            // Types without an icon are ignored, so a prop that was never shown does nothing when
            // it runs out.
            if (mUsingPropDic.ContainsKey(type))
            {
                Destroy(mUsingPropDic[type]);
                mUsingPropDic.Remove(type);
                SetPropMulText();
            }
        }

        private void SetPropMulText()
        {
            var boostNum = MonoSingleton<IdleXPropsSystemController>.Instance.GetBoostNum(true);
            // Only a multiplier above 1 is shown; for example, a boost of 2 displays " X2".
            if (boostNum > 1)
            {
                m_PropMulText.text = " X" + boostNum;
            }
            else
            {
                m_PropMulText.text = string.Empty;
            }
        }

        private void ClearPropItem()
        {
            if (mUsingPropDic.Count < 1)
            {
                return;
            }
            foreach (var item in mUsingPropDic)
            {
                Destroy(item.Value);
            }
            mUsingPropDic.Clear();
        }

        private void OnUnlockWorkerToTwo()
        {
            m_BtnPropItemContent.gameObject.SetActive(true);
            ShowProp();
            GameUtil.Messenger.RemoveListener("IDLEX_GUIDE_ONCE_KEY_WORKER_FIRST_UNLOCK_TO_TWO", OnUnlockWorkerToTwo);
        }
    }
}
