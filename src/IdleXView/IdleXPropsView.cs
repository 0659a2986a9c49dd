/*
 * Props popup that lists active props in one grid and unused prop stacks in another, and steers
 * the player to the store when there is nothing to use. Awake builds both grids, sets the boost
 * banner, adds a placeholder when no prop is active, subscribes to prop events and starts the
 * first-use guide; OnDestroy unsubscribes. Active cards are kept per prop type, so later additions
 * create only the missing cards and a used-up type removes exactly its own card. Both grids set
 * their height from their child count.
 */
using GameUtil;
using IdleXGameData;
using IdleXModel;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using IdleXRoot;

namespace IdleXView
{
    public class IdleXPropsView : IdleXBasePopupUIView
    {
        [SerializeField]
        private GameObject m_UsingPropPrefabObj;
        [SerializeField]
        private GameObject m_PropPrefabObj;
        [SerializeField]
        private GameObject m_GOHighlight;
        [SerializeField]
        private RectTransform m_UsingPropContentTra;
        [SerializeField]
        private RectTransform m_PropContentTra;
        [SerializeField]
        private Button m_BoostViewBtn;
        [SerializeField]
        private Button m_GoShopBtn;
        [SerializeField]
        private TextMeshProUGUI m_BoostNumText;
        [SerializeField]
        private TextMeshProUGUI m_BoostTipsText;
        [SerializeField]
        private Image m_BGImg;

        /// <summary>
        /// One card per active prop type; CreatUsingProps checks it so a repeated run adds no
        /// duplicates.
        /// </summary>
        private Dictionary<TypeOfProp, GameObject> mAllUsingPropsDic = new Dictionary<TypeOfProp, GameObject>();
        /// <summary>
        /// Placeholder card shown while no prop is active; clicking it highlights unused props or
        /// opens the store.
        /// </summary>
        private GameObject m_EmptyItemObj;

        /// <summary>
        /// Height of one grid row: active props sit four per row and unused stacks three per row.
        /// </summary>
        private float UsingPropSizeY = 290;
        private float NotUsedPropSizeY = 460;

        public Action AfterClosePropView;

        #region UniverProcess
        private void Awake()
        {
            EventLogger.Instance.LogEvent("dialog_boosts", "action", "show");
            InitGrid();
            SetBoostNumText();
            AddBtnsListener();
            SetUIName("PropsView/IdleXPropsView");
            // Must follow InitGrid, since the placeholder is added only when the active grid has
            // no children.
            CheckUsingPropIsEmpty();
            IdleXUserDataController.Instance.OnUseOutProp += OnUseOutProp;
            IdleXUserDataController.Instance.OnAddNewUsingProp += OnAddNewUsingProp;
            // Runs last because the guide reads child 1 of the filled unused-props grid.
            InitGuide();
        }

        // for IdleXGuide
        private void OnDestroy()
        {
            IdleXUserDataController.Instance.OnUseOutProp -= OnUseOutProp;
            IdleXUserDataController.Instance.OnAddNewUsingProp -= OnAddNewUsingProp;
            Messenger.RemoveListener("IDLEX_GUIDE_ONCE_KEY_FIRST_CLICK_PROP", OnFirstClickProp);
        }

        #endregion

        #region Init
        private void InitGrid()
        {
            CreatUsingProps();
            CreatNotUsedProps();
        }

        private void OnUseOutProp(TypeOfProp type)
        {
            DestroyUsingProps(type);
            SetBoostNumText();
        }

        private void OnAddNewUsingProp()
        {
            CreatUsingProps();
            SetBoostNumText();
        }

        private void SetBoostNumText()
        {
            // A multiplier above 1 switches to the boosted background and shows text such as "x2";
            // a value of 1 or less hides both texts.
            if (MonoSingleton<IdleXPropsSystemController>.Instance.GetBoostNum(true) > 1)
            {
                m_BGImg.sprite = SpriteLoadHelper.LoadSprite("PropsView", "ix_prop_bg_boost");
                m_BoostNumText.gameObject.SetActive(true);
                m_BoostTipsText.gameObject.SetActive(true);
                m_BoostNumText.text = "x" + MonoSingleton<IdleXPropsSystemController>.Instance.GetBoostNum(true);
            }
            else
            {
                m_BGImg.sprite = SpriteLoadHelper.LoadSprite("PropsView", "ix_prop_bg_no");
                m_BoostNumText.gameObject.SetActive(false);
                m_BoostTipsText.gameObject.SetActive(false);
            }
        }

        private void CreatUsingProps()
        {
            var usingPropsDic = IdleXUserDataController.Instance.GetUserCommonData().UserPropModel.UsingProps;
            foreach (var usingProp in usingPropsDic)
            {
                // Skips types that already have a card, so OnAddNewUsingProp adds only the new
                // ones.
                if (mAllUsingPropsDic.ContainsKey(usingProp.Key))
                    continue;
                GameObject itemObj = Instantiate(m_UsingPropPrefabObj, m_UsingPropContentTra);
                IdleXUsingPropItem usingPropItem = itemObj.GetComponent<IdleXUsingPropItem>();
                usingPropItem.Init(usingProp.Key);
                mAllUsingPropsDic.Add(usingProp.Key, itemObj);
            }
            // The placeholder goes once any active card exists. Destroy is deferred to the end of
            // the frame, so the resize below still counts it.
            if (mAllUsingPropsDic.Count > 0 && m_EmptyItemObj != null)
            {
                Destroy(m_EmptyItemObj);
            }
            ChangeUsingPropContentSize();
        }

        private void DestroyUsingProps(TypeOfProp type)
        {
            if (mAllUsingPropsDic.ContainsKey(type))
            {
                // DestroyImmediate lets the resize and the empty check below count children
                // without this card, so removing the last card brings back the placeholder.
                DestroyImmediate(mAllUsingPropsDic[type]);
                mAllUsingPropsDic.Remove(type);
                ChangeUsingPropContentSize();
                CheckUsingPropIsEmpty();
            }
        }

        private void CreatNotUsedProps()
        {
            var noUsedPropDic = IdleXUserDataController.Instance.GetUserCommonData().UserPropModel.AllNoUsedProps;
            foreach (var allIdleXBoost in noUsedPropDic)
            {
                foreach (var idleXNoUsedBoost in allIdleXBoost.Value)
                {
                    GameObject itemObj = Instantiate(m_PropPrefabObj, m_PropContentTra);
                    IdleXNoUsedPropItem propItem = itemObj.GetComponent<IdleXNoUsedPropItem>();
                    propItem.Init(allIdleXBoost.Key, idleXNoUsedBoost.Key);
                    // Assigned after Init, so a stack found empty during Init destroys itself
                    // without this callback; the resize at the end of this method covers that
                    // case.
                    propItem.AfterDestory = ChangeNoUsedContentSize;
                }
            }
            ChangeNoUsedContentSize();
        }

        private void AddBtnsListener()
        {
            m_BoostViewBtn.onClick.AddListener(ShowBoostView);
            m_GoShopBtn.onClick.AddListener(ShowStoreView);
        }

        private void ShowStoreView()
        {
            EventLogger.Instance.LogEvent("dialog_boosts", "action", "open_shop");
            var storeView = IdleXWindowManager.ShowPopupView("StoreView/IdleXStoreView").GetComponent<IdleXStoreView>();
            // Runs once the store finishes its own setup, and then calls MoveToIncome on it.
            storeView.AfterFinishedInit = () =>
            {
                HQSound.PlaySound("IdleXButtonSound");
                storeView.MoveToIncome();
            };
            CloseView();
        }

        private void ShowBoostView()
        {
            HQSound.PlaySound("IdleXButtonSound");
            EventLogger.Instance.LogEvent("dialog_boosts", "action", "total");
            IdleXWindowManager.ShowGamePopupView("PropsView/IdleXBoostOverview", false);
        }
        #endregion

        #region ChangeSize
        /// <summary>
        /// Lets the opener react to this popup closing through AfterClosePropView.
        /// </summary>
        protected override void CloseAction()
        {
            AfterClosePropView?.Invoke();
        }
        private void ChangeNoUsedContentSize()
        {
            // Rows are (children - 1) / 3 + 1. Seven children give 3 rows and a height of 1380;
            // with 0 children, integer division truncates -1/3 to 0, which still gives one row.
            int usedLine = (m_PropContentTra.childCount - 1) / 3 + 1;
            m_PropContentTra.sizeDelta = new Vector2(m_PropContentTra.sizeDelta.x, NotUsedPropSizeY * usedLine);
        }

        private void ChangeUsingPropContentSize()
        {
            // The same rule with four per row: five children give 2 rows and a height of 580.
            int usedLine = (m_UsingPropContentTra.childCount - 1) / 4 + 1;
            m_UsingPropContentTra.sizeDelta = new Vector2(m_UsingPropContentTra.sizeDelta.x, UsingPropSizeY * usedLine);
        }

        private void CheckUsingPropIsEmpty()
        {
            if (m_UsingPropContentTra.childCount < 1)
            {
                m_EmptyItemObj = Instantiate(m_UsingPropPrefabObj, m_UsingPropContentTra);
                m_EmptyItemObj.GetComponent<IdleXUsingPropItem>().InitEmpty(OnEmptyPropsClicked);
            }
        }

        private void OnEmptyPropsClicked()
        {
            // Highlights need at least one unused prop type; otherwise the store opens instead.
            if (IdleXUserDataController.Instance.GetUserCommonData().UserPropModel.AllNoUsedProps.Count > 0)
            {
                // Starts at child 1, leaving child 0 untouched.
                for (int i = 1; i < m_PropContentTra.childCount; i++)
                {
                    // A card that already has a ButtonHighlightAnim at child 1 is skipped, so
                    // repeated clicks add no second highlight.
                    if (m_PropContentTra.GetChild(i).GetChild(1).GetComponent<ButtonHighlightAnim>() == null)
                    {
                        GameObject parentObj = m_PropContentTra.GetChild(i).gameObject;
                        GameObject highlightObj = AssetUtils.AddViewByPrefab(m_GOHighlight, parentObj, 1);
                        // The animation is aimed at the card's use button.
                        highlightObj.GetComponent<ButtonHighlightAnim>().StartAnim(parentObj.GetComponent<IdleXNoUsedPropItem>()._UseBtn.GetComponent<RectTransform>());
                    }
                }
            }
            else
            {
                ShowStoreView();
            }
        }        

        #endregion

        #region IdleXGuide
        private void InitGuide()
        {
            // Keyed on the first-use guide: NotStart waits for the first-click broadcast, Guiding
            // resumes the pointer at once, and any other state does nothing.
            switch (IdleXUserDataController.Instance.GetUserCommonData().GuideOnceDataModel.GetGuidState("IDLEX_GUIDE_ONCE_KEY_FIRST_USE_PROP_ITEM"))
            {
                case GuideState.NotStart:
                    Messenger.AddListener("IDLEX_GUIDE_ONCE_KEY_FIRST_CLICK_PROP", OnFirstClickProp);
                    break;
                case GuideState.Guiding:
                    ShowGuide();
                    break;
            }
        }

        private void ShowGuide()
        {
            // Child 1 of the unused grid is the card that runs the first-use step.
            m_PropContentTra.GetChild(1).GetComponent<IdleXNoUsedPropItem>().StartGuide();
        }

        private void OnFirstClickProp()
        {
            // The state is saved as Guiding first, so the guide resumes if the popup reopens
            // before the step completes.
            IdleXUserDataController.Instance.GetUserCommonData().GuideOnceDataModel.SetGuidState("IDLEX_GUIDE_ONCE_KEY_FIRST_USE_PROP_ITEM", GuideState.Guiding);
            ShowGuide();
        }
        #endregion

    }
}
