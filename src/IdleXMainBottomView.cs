/*
 * Runs the main screen's bottom tab bar: five tab buttons that open the store, props, boost and
 * manager popups or show a map tip, plus a boost countdown label. Which tabs are visible depends
 * on saved guide states. A locked tab listens for a Messenger unlock event and shows itself when
 * that event fires, and some unlocks start a guide icon that is removed on the tab's first click.
 * Selecting a tab runs DOTween size animations that widen it and shrink the others, while one
 * shared highlight background grows or slides under it. Closing the popup calls back into the bar
 * to return every tab to normal width. All running tweens sit in one list that is killed before
 * each new transition.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using GameUtil;
using IdleXGameData;
using IdleXModel;
using IdleXView;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Action = System.Action;

/// <summary>
/// Start dereferences every serialized reference below, so each one has to be assigned on the
/// object for the bar to initialise.
/// </summary>
public class IdleXMainBottomView : MonoBehaviour
{
    [SerializeField] private RectTransform m_BtnsContentTra;
    /// <summary>
    /// Holds the tab backgrounds. Its HorizontalLayoutGroup spacing feeds the highlight position
    /// math, and the highlight is reparented beside it while it slides.
    /// </summary>
    [SerializeField] private RectTransform m_BgContentTra;
    [SerializeField] private Button m_StoreTog;
    [SerializeField] private Button m_PropsTog;
    [SerializeField] private Button m_BoostTog;
    [SerializeField] private Button m_ManagersTog;
    [SerializeField] private Button m_MapTog;
    /// <summary>
    /// Each *TogBg is toggled together with its button, but resizing goes through its parent
    /// RectTransform, which is what m_TabBtnsDict stores.
    /// </summary>
    [SerializeField] private RectTransform m_StoreTogBg;
    [SerializeField] private RectTransform m_PropsTogBg;
    [SerializeField] private RectTransform m_BoostTogBg;
    [SerializeField] private RectTransform m_ManagersTogBg;
    [SerializeField] private RectTransform m_MapTogBg;
    /// <summary>
    /// Shared highlight under the selected tab. It is deactivated at Start and again when a
    /// back-animation completes.
    /// </summary>
    [SerializeField] private RectTransform m_RectTransBigBg;
    [SerializeField] private TextMeshProUGUI m_CountDownText;

    /// <summary>
    /// With all five tabs visible, four small tabs plus one big tab (4×194 + 294 = 1070) match five
    /// normal tabs (5×214 = 1070), so selecting a tab keeps the row's total width, spacing aside.
    /// </summary>
    private static readonly Vector2 SMALLTABSIZE = new Vector2(194,150);
    private static readonly Vector2 BIGTABSIZE = new Vector2(294,150);
    private static readonly Vector2 NORMALTABSIZE = new Vector2(214,150);
    /// <summary>
    /// Local offset applied to each guide icon after its Init call.
    /// </summary>
    private static readonly Vector2 GUIDEICONPOS = new Vector2(0,20);
    
    /// <summary>
    /// Maps each tab button to its background container (the parent of the matching *TogBg), not to
    /// the button's own parent.
    /// </summary>
    private Dictionary<Button,RectTransform> m_TabBtnsDict;
    private bool IsPlayAnimation;

    private Sprite mTabBgSprite;
    private Sprite mTabSelectBgSprite;

    /// <summary>
    /// Every running tab or highlight tween. KillAllTweeners empties it before a new transition so
    /// two tweens never drive the same sizeDelta.
    /// </summary>
    private List<Tweener> m_TweenerList = new List<Tweener>();

    private HorizontalLayoutGroup horizontalLayoutGroup;

    /// <summary>
    /// Each icon is null until its Show*Guide runs and is set back to null once its first click
    /// completes it.
    /// </summary>
    private IdleXGuideIcon m_StoreGuideIcon;       //商店
    private IdleXGuideIcon m_PropGuideIcon;        //道具
    private IdleXGuideIcon m_BoostGuideIcon;       //广告
    
    private IdleXModel.IdleXBaseData mIdleXBaseData;//当前使用的世界数据

    private void Start()
    {
        // Cached only for its spacing value, used in DoBigBgMove.
        horizontalLayoutGroup = m_BgContentTra.GetComponent<HorizontalLayoutGroup>();
        mTabBgSprite = SpriteLoadHelper.LoadSprite("MainView", "ix_bottom_tab_bg");
        mTabSelectBgSprite = SpriteLoadHelper.LoadSprite("MainView", "ix_bottom_tab_select_bg");
        // Built before any click can arrive, because both tab transitions index this dictionary by
        // the clicked button.
        m_TabBtnsDict = new Dictionary<Button, RectTransform>()
        {
            {m_StoreTog,m_StoreTogBg.parent.GetComponent<RectTransform>()},
            {m_PropsTog,m_PropsTogBg.parent.GetComponent<RectTransform>()},
            {m_BoostTog,m_BoostTogBg.parent.GetComponent<RectTransform>()},
            {m_ManagersTog,m_ManagersTogBg.parent.GetComponent<RectTransform>()},
            {m_MapTog,m_MapTogBg.parent.GetComponent<RectTransform>()},
        };
        // Starting hidden makes the first selection take the branch of DoBigBgMove that activates
        // the highlight in place instead of sliding it.
        m_RectTransBigBg.gameObject.SetActive(false);
        AddBtnsListener();
        InitShow();
        var idleXUserCommonData = Singleton<IdleXUserDataController>.Instance.GetUserCommonData();
        // Current world's data, chosen by CurrentIndex; the boost countdown follows only this
        // entry.
        mIdleXBaseData = idleXUserCommonData.BaseDataList[idleXUserCommonData.CurrentIndex]; //当前使用的世界数据
        // Shows the current boost time at once, then subscribes for later updates; OnDestroy
        // removes the subscription.
        ChangeBoostTime(mIdleXBaseData.BoostTime);
        mIdleXBaseData.OnBoostCoroutineAction += ChangeBoostTime;
        
    }

    /// <summary>
    /// Sets each tab's visibility from saved guide progress. Every tab still locked gets a one-shot
    /// Messenger listener whose handler reveals it later.
    /// </summary>
    private void InitShow()
    {
        
       // The manager tab reads the per-user GuideDataModel; the other tabs read the common
       // GuideOnceDataModel.
       if(Singleton<IdleXUserDataController>.Instance.GetUserData().GuideDataModel.GetGuidState("IDLEX_GUIDE_KEY_FIRST_WORKER_LEVELUP_TO_TEN")==GuideState.Complete)
       {
           m_ManagersTog.gameObject.SetActive(true);
           m_ManagersTogBg.gameObject.SetActive(true);
       }
       else
       {
           m_ManagersTog.gameObject.SetActive(false);
           m_ManagersTogBg.gameObject.SetActive(false);
           // Stays subscribed until OnUnlockManager fires and removes itself.
           Messenger.AddListener(IDLEX_GUIDE_KEY.IDLEX_GUIDE_KEY_WORKER_FIRST_LEVELUP_TO_TEN,OnUnlockManager);
       }

       if (Singleton<IdleXUserDataController>.Instance.GetUserCommonData().GuideOnceDataModel
               .GetGuidState(IDLEX_GUIDE_ONCE_KEY.IDLEX_GUIDE_ONCE_KEY_FIRST_WORKER_UNLOCK_TO_TWO) ==
           GuideState.Complete)
       {
           m_StoreTog.gameObject.SetActive(true);
           m_StoreTogBg.gameObject.SetActive(true);
           m_PropsTog.gameObject.SetActive(true);
           m_PropsTogBg.gameObject.SetActive(true);
           var storeGuide =
               Singleton<IdleXUserDataController>.Instance.GetUserCommonData().GuideOnceDataModel
                   .GetGuidState(IDLEX_GUIDE_ONCE_KEY.IDLEX_GUIDE_ONCE_KEY_FIRST_CLICK_STORE);
           // The store icon appears for any state other than Complete (UnComplete or Guiding),
           // while the props icon below needs Guiding.
           if (storeGuide != GuideState.Complete)
           {
               ShowStoreGuide();
           }

           var propGuide =
               Singleton<IdleXUserDataController>.Instance.GetUserCommonData().GuideOnceDataModel
                   .GetGuidState(IDLEX_GUIDE_ONCE_KEY.IDLEX_GUIDE_ONCE_KEY_FIRST_CLICK_PROP);
           if (propGuide==GuideState.Guiding)
           {
               ShowPropGuide();
           }
           else if (propGuide==GuideState.UnComplete)
           {
               Messenger.AddListener(IDLEX_GUIDE_ONCE_KEY.IDLEX_GUIDE_ONCE_KEY_FIRST_BUY_PROP_ITEM, OnFirstBuyPropItem);
           }
       }
       else
       {
           m_StoreTog.gameObject.SetActive(false);
           m_StoreTogBg.gameObject.SetActive(false);
           m_PropsTog.gameObject.SetActive(false);
           m_PropsTogBg.gameObject.SetActive(false);
           // Once this fires, OnUnlockStoreAndProps reveals both tabs and begins the store guide.
           Messenger.AddListener(IDLEX_GUIDE_ONCE_KEY.IDLEX_GUIDE_ONCE_KEY_WORKER_FIRST_UNLOCK_TO_TWO,OnUnlockStoreAndProps);
       }
       
       if (Singleton<IdleXUserDataController>.Instance.GetUserCommonData().GuideOnceDataModel.GetGuidState(IDLEX_GUIDE_ONCE_KEY.IDLEX_GUIDE_ONCE_KEY_FIRST_WORKER_UNLOCK_TO_THREE)==GuideState.Complete)
       {
           m_BoostTog.gameObject.SetActive(true);
           m_BoostTogBg.gameObject.SetActive(true);
           // OnUnlockBoost sets this state to Guiding, so a restart before the boost tab is
           // clicked shows the icon again.
           if (Singleton<IdleXUserDataController>.Instance.GetUserCommonData().GuideOnceDataModel
                   .GetGuidState(IDLEX_GUIDE_ONCE_KEY.IDLEX_GUIDE_ONCE_KEY_FIRST_CLICK_ADBOOST)==
               GuideState.Guiding)
           {
               ShowBoostGuide();
           }
       }
       else
       {
           m_BoostTog.gameObject.SetActive(false);
           m_BoostTogBg.gameObject.SetActive(false);
           Messenger.AddListener(IDLEX_GUIDE_ONCE_KEY.IDLEX_GUIDE_ONCE_KEY_WORKER_FIRST_UNLOCK_TO_THREE,OnUnlockBoost);
       }

       if (Singleton<IdleXUserDataController>.Instance.GetUserCommonData().GuideOnceDataModel
               .GetGuidState(IDLEX_GUIDE_ONCE_KEY.IDLEX_GUIDE_ONCE_KEY_FIRST_WORKER_UNLOCK_TO_FOUR)==GuideState.Complete)
       {
           m_MapTog.gameObject.SetActive(true);
           m_MapTogBg.gameObject.SetActive(true);
       }
       else
       {
           m_MapTog.gameObject.SetActive(false);
           m_MapTogBg.gameObject.SetActive(false);
           Messenger.AddListener(IDLEX_GUIDE_ONCE_KEY.IDLEX_GUIDE_ONCE_KEY_WORKER_FIRST_UNLOCK_TO_FOUR,OnUnlockMap);
       }
    }
    
    /// <summary>
    /// Click handlers are added once here. The tabs hidden by InitShow keep their listeners and
    /// respond once they are activated.
    /// </summary>
    private void AddBtnsListener()
    {
        m_StoreTog.onClick.AddListener(OnStoreClick);
        m_PropsTog.onClick.AddListener(OnPropsClick);
        m_BoostTog.onClick.AddListener(OnBoostClick);
        m_ManagersTog.onClick.AddListener(OnManagerClick);
        m_MapTog.onClick.AddListener(OnMapClick);
    }


    #region Event

    /// <summary>
    /// Opens the store, marks its tab selected, and on the guided first visit finishes the store
    /// guide step.
    /// </summary>
    public void OnStoreClick()
    {
        HQSound.PlaySound("IdleXButtonSound");
        var storeView= ShowStoreView();
        ChangeTabStatus(m_StoreTog);
        if (Singleton<IdleXUserDataController>.Instance.GetUserCommonData().GuideOnceDataModel.GetGuidState(IDLEX_GUIDE_ONCE_KEY.IDLEX_GUIDE_ONCE_KEY_FIRST_CLICK_STORE)==GuideState.Guiding)
        {
            // Attached only on the guided visit, so later visits never request MoveToIncome from
            // here.
            storeView.AfterFinishedInit = () =>
            {
                storeView.MoveToIncome();
            };
            // The state is saved as Complete before the broadcast, so listeners such as
            // OnFirstClickStore already see the finished state.
            Singleton<IdleXUserDataController>.Instance.GetUserCommonData().GuideOnceDataModel.SetGuidState(IDLEX_GUIDE_ONCE_KEY.IDLEX_GUIDE_ONCE_KEY_FIRST_CLICK_STORE,GuideState.Complete);
            Messenger.Broadcast(IDLEX_GUIDE_ONCE_KEY.IDLEX_GUIDE_ONCE_KEY_FIRST_CLICK_STORE); 
        }
    }

    public void OnPropsClick()
    {
        HQSound.PlaySound("IdleXButtonSound");
        ShowPropsView();
        ChangeTabStatus(m_PropsTog);
        if (Singleton<IdleXUserDataController>.Instance.GetUserCommonData().GuideOnceDataModel.GetGuidState(IDLEX_GUIDE_ONCE_KEY.IDLEX_GUIDE_ONCE_KEY_FIRST_CLICK_PROP)==GuideState.Guiding)
        {
            Singleton<IdleXUserDataController>.Instance.GetUserCommonData().GuideOnceDataModel.SetGuidState(IDLEX_GUIDE_ONCE_KEY.IDLEX_GUIDE_ONCE_KEY_FIRST_CLICK_PROP,GuideState.Complete);
            Messenger.Broadcast(IDLEX_GUIDE_ONCE_KEY.IDLEX_GUIDE_ONCE_KEY_FIRST_CLICK_PROP);
        }
    }

    public void OnBoostClick()
    {
        HQSound.PlaySound("IdleXButtonSound");
        ShowBoostView();
        ChangeTabStatus(m_BoostTog);
        if (Singleton<IdleXUserDataController>.Instance.GetUserCommonData().GuideOnceDataModel.GetGuidState(IDLEX_GUIDE_ONCE_KEY.IDLEX_GUIDE_ONCE_KEY_FIRST_CLICK_ADBOOST)==GuideState.Guiding)
        {
            Singleton<IdleXUserDataController>.Instance.GetUserCommonData().GuideOnceDataModel.SetGuidState(IDLEX_GUIDE_ONCE_KEY.IDLEX_GUIDE_ONCE_KEY_FIRST_CLICK_ADBOOST,GuideState.Complete);
            Messenger.Broadcast(IDLEX_GUIDE_ONCE_KEY.IDLEX_GUIDE_ONCE_KEY_FIRST_CLICK_ADBOOST);
        }
    }

    /// <summary>
    /// The manager tab has no guide step; it only opens its view and selects the tab.
    /// </summary>
    public void OnManagerClick()
    {
        HQSound.PlaySound("IdleXButtonSound");
        ShowManagersView();
        ChangeTabStatus(m_ManagersTog);
    }

    /// <summary>
    /// The map tab only shows a tip and calls neither tab transition, so the bar's selection does
    /// not change.
    /// </summary>
    public void OnMapClick()
    {
        HQSound.PlaySound("IdleXButtonSound");
        ShowMapView();
    }
    

    #endregion
    
    #region ShowView

    private IdleXStoreView ShowStoreView()
    {
        Singleton<EventLogger>.Instance.LogEvent("main_scene", "click", "shop");
        var storeView = IdleXWindowManager.ShowPopupView("StoreView/IdleXStoreView").GetComponent<IdleXStoreView>();
        // When the store closes, the tab row goes back to normal widths and the highlight is
        // hidden.
        storeView.AfterCloseStore = () => { OnClickBackBtn(m_StoreTog); };
        IdleXWindowManager.ClearViewInWindow(20);
        return storeView;
    }

    private void ShowPropsView()
    {
        Singleton<EventLogger>.Instance.LogEvent("main_scene", "click", "boost");
        var propsView = IdleXWindowManager.ShowGamePopupView("PropsView/IdleXPropsView", true).GetComponent<IdleXPropsView>();
        propsView.AfterClosePropView = () => { OnClickBackBtn(m_PropsTog); };
    }

    private void ShowBoostView()
    {
        Singleton<EventLogger>.Instance.LogEvent("main_scene", "click", "AD");
        var boostView = IdleXWindowManager.ShowGamePopupView("BoostView/IdleXBoostView", true).GetComponent<IdleXBoostView>();
        boostView.AfterCloseBoostView = () => { OnClickBackBtn(m_BoostTog); };
    }

    private void ShowManagersView()
    {
        Singleton<EventLogger>.Instance.LogEvent("main_scene", "click", "overview");
        var managerOverView = IdleXWindowManager.ShowGamePopupView("ManagerView/IdleXMarketOverView",true).GetComponent<IdleXMarketOverviewView>();
        managerOverView.AfterCloseMarketView = () => { OnClickBackBtn(m_ManagersTog); };
    }

    private void ShowMapView()
    {
        Singleton<EventLogger>.Instance.LogEvent("main_scene", "click", "map");
        IdleXMessageBoxManager.ShowLabelTips("Coming soon.",transform,1);
    }

    #endregion

    #region Jump

    /// <summary>
    /// Reverses ChangeTabStatus. Every tab and background tweens to NORMALTABSIZE over 0.15 s, and
    /// the highlight shrinks inside the closed tab's container, then hides.
    /// </summary>
    private void OnClickBackBtn(Button target)
    {
        // Stops any selection animation still running, so its sizes cannot overwrite these.
        KillAllTweeners();
        var buttons = m_TabBtnsDict.Keys.ToArray();
        for (int i = 0; i < buttons.Length; i++)
        {
            buttons[i].interactable = true;
            var tabTrans = buttons[i].transform.parent.GetComponent<RectTransform>();
            var tabBgTrans = m_TabBtnsDict[buttons[i]];
            m_TweenerList.Add(DOTween.To(() => tabTrans.sizeDelta,
                x => tabTrans.sizeDelta = x, NORMALTABSIZE, 0.15f).SetEase(Ease.OutQuad));
            m_TweenerList.Add(DOTween.To(() => tabBgTrans.sizeDelta,
                x => tabBgTrans.sizeDelta = x, NORMALTABSIZE, 0.15f).SetEase(Ease.OutQuad));
        }
        target.interactable = true;
        var rectTrans = m_TabBtnsDict[target];
        // Reparents into the closed tab's background container, so the highlight shrinks in place
        // instead of at its slid position.
        m_RectTransBigBg.SetParent(rectTrans);
        // The layouts are rebuilt on every tween step so both rows reposition their children while
        // sizes change. On completion the highlight is deactivated, so the next selection starts
        // it fresh; if this tween is killed first, the highlight stays active and the next
        // selection slides it.
        m_TweenerList.Add(DOTween.To(() => m_RectTransBigBg.sizeDelta,
            x =>
            {
                m_RectTransBigBg.sizeDelta = x;
                LayoutRebuilder.ForceRebuildLayoutImmediate(m_BtnsContentTra);
                LayoutRebuilder.ForceRebuildLayoutImmediate(m_BgContentTra);
            }, NORMALTABSIZE, 0.15f).SetEase(Ease.OutQuad).OnComplete(()=>m_RectTransBigBg.gameObject.SetActive(false)));
    }
    

    /// <summary>
    /// Selects a tab: every other tab and its background shrink to SMALLTABSIZE, the target grows
    /// to BIGTABSIZE, and the highlight follows. The clicked button is made non-interactable until
    /// it is restored.
    /// </summary>
    private void ChangeTabStatus(Button target)
    {
        KillAllTweeners();
        var buttons = m_TabBtnsDict.Keys.ToArray();
        for (int i = 0; i < buttons.Length; i++)
        {
            // The target is skipped here so it gets the BIGTABSIZE tweens below instead of
            // SMALLTABSIZE.
            if (buttons[i]==target)
            {
                continue;
            }

            buttons[i].interactable = true;
            var tabTrans = buttons[i].transform.parent.GetComponent<RectTransform>();
            var tabBgTrans = m_TabBtnsDict[buttons[i]];
            m_TweenerList.Add(DOTween.To(() => tabTrans.sizeDelta,
                x => tabTrans.sizeDelta = x, SMALLTABSIZE, 0.15f).SetEase(Ease.OutQuad));
            m_TweenerList.Add(DOTween.To(() => tabBgTrans.sizeDelta,
                x => tabBgTrans.sizeDelta = x, SMALLTABSIZE, 0.15f).SetEase(Ease.OutQuad));
        }

        // Keeps the open tab from being clicked again. OnClickBackBtn makes every button
        // interactable once more.
        target.interactable = false;
        var rectTrans = target.transform.parent.GetComponent<RectTransform>();
        var bgRectTrans = m_TabBtnsDict[target];
        // Only this tween forces layout rebuilds. Each frame it runs, both horizontal rows are
        // recomputed with the current sizes of all tabs.
        m_TweenerList.Add(DOTween.To(() => rectTrans.sizeDelta,
            x =>
            {
                rectTrans.sizeDelta = x;
                LayoutRebuilder.ForceRebuildLayoutImmediate(m_BtnsContentTra);
                LayoutRebuilder.ForceRebuildLayoutImmediate(m_BgContentTra);
            }, BIGTABSIZE, 0.15f).SetEase(Ease.OutQuad));
        m_TweenerList.Add(DOTween.To(() => bgRectTrans.sizeDelta, x => bgRectTrans.sizeDelta = x, BIGTABSIZE, 0.15f)
            .SetEase(Ease.OutQuad));
        // Called after the size tweens are queued, so the highlight's move and resize join the
        // same list and are killed together.
        DoBigBgMove(bgRectTrans);
    }

    /// <summary>
    /// Kills every tracked tween and clears the list; tweens already finished are killed and
    /// dropped as well.
    /// </summary>
    private void KillAllTweeners()
    {
        foreach (var item in m_TweenerList)
        {
            item.Kill();
        }
        m_TweenerList.Clear();
    }

    /// <summary>
    /// Places the highlight under a tab background. If the highlight is already visible it slides
    /// from its current spot; if not, it appears inside the target and grows from the target's
    /// size.
    /// </summary>
    private void DoBigBgMove(RectTransform target)
    {
        int targetIndex = 0;
        // Counts only active siblings before the target, so hidden (locked) tabs leave no gap.
        // Example: the target is sibling 3 and sibling 1 is inactive, which gives targetIndex 2.
        for (int j = 0; j < target.GetSiblingIndex(); j++)
        {
            if (target.parent.GetChild(j).gameObject.activeSelf)
                targetIndex++;
        }
        if (m_RectTransBigBg.gameObject.activeSelf)
        {
            // Centre of the target once the earlier tabs are small and the target is big. Example
            // with spacing 10 and targetIndex 2: xMin + 2×(194+10) + 294/2 = xMin + 555.
            var posX = (target.parent as RectTransform).rect.xMin +
                       targetIndex * (SMALLTABSIZE.x + horizontalLayoutGroup.spacing) + BIGTABSIZE.x / 2;
            m_RectTransBigBg.SetParent(m_BgContentTra.parent);
            // Moves the highlight just after the background container in sibling order, so it
            // draws above the tab backgrounds while it sits outside any one tab.
            m_RectTransBigBg.SetSiblingIndex(m_BgContentTra.GetSiblingIndex() + 1);
            m_TweenerList.Add(DOTween.To(() => m_RectTransBigBg.sizeDelta,
                x => m_RectTransBigBg.sizeDelta = x, BIGTABSIZE, 0.15f).SetEase(Ease.OutQuad));
            // The slide runs 0.35 s, longer than the 0.15 s resizes, so the highlight reaches its
            // spot after the tabs have settled.
            m_TweenerList.Add(m_RectTransBigBg.DOLocalMove(new Vector3(posX,target.localPosition.y), 0.35f).SetEase(Ease.OutQuart));
        }
        else
        {
            m_RectTransBigBg.gameObject.SetActive(true);
            // Copies the target's current size before parenting, so the growth to BIGTABSIZE
            // starts from the tab's present width.
            m_RectTransBigBg.sizeDelta = target.sizeDelta;
            m_RectTransBigBg.SetParent(target);
            m_RectTransBigBg.localPosition = Vector3.zero;
            m_TweenerList.Add(DOTween.To(() => m_RectTransBigBg.sizeDelta,
                x => m_RectTransBigBg.sizeDelta = x, BIGTABSIZE, 0.15f).SetEase(Ease.OutQuad));
        }
    }
        
    #endregion

    #region Guide

    //管理员图标
    void OnUnlockManager()
    {
        // Reveals the manager tab once the worker-level event fires.
        m_ManagersTog.gameObject.SetActive(true);
        m_ManagersTogBg.gameObject.SetActive(true);
        // Both rows are rebuilt at once so the new tab gets its place without waiting for the next
        // layout pass.
        LayoutRebuilder.ForceRebuildLayoutImmediate(m_BtnsContentTra);
        LayoutRebuilder.ForceRebuildLayoutImmediate(m_BgContentTra);
        // Removes itself after the first call, so the unlock runs once per view.
        Messenger.RemoveListener(IDLEX_GUIDE_KEY.IDLEX_GUIDE_KEY_WORKER_FIRST_LEVELUP_TO_TEN,OnUnlockManager);
    }

    /// <summary>
    /// Reveals the store and props tabs, then starts the store guide and arms the wait for the
    /// first prop purchase, which leads on to the props guide.
    /// </summary>
    void OnUnlockStoreAndProps()
    {
        m_StoreTog.gameObject.SetActive(true);
        m_StoreTogBg.gameObject.SetActive(true);
        m_PropsTog.gameObject.SetActive(true);
        m_PropsTogBg.gameObject.SetActive(true);
        LayoutRebuilder.ForceRebuildLayoutImmediate(m_BtnsContentTra);
        LayoutRebuilder.ForceRebuildLayoutImmediate(m_BgContentTra);
        
        // The state is saved as Guiding first, so a restart before the store is clicked still
        // shows the icon through InitShow.
        Singleton<IdleXUserDataController>.Instance.GetUserCommonData().GuideOnceDataModel.SetGuidState(IDLEX_GUIDE_ONCE_KEY.IDLEX_GUIDE_ONCE_KEY_FIRST_CLICK_STORE,GuideState.Guiding);
        ShowStoreGuide();
        Messenger.AddListener(IDLEX_GUIDE_ONCE_KEY.IDLEX_GUIDE_ONCE_KEY_FIRST_BUY_PROP_ITEM,OnFirstBuyPropItem);
        Messenger.RemoveListener(IDLEX_GUIDE_ONCE_KEY.IDLEX_GUIDE_ONCE_KEY_WORKER_FIRST_UNLOCK_TO_TWO,OnUnlockStoreAndProps);
    }

    /// <summary>
    /// Reveals the boost tab and starts its guide, in the same pattern as the store unlock.
    /// </summary>
    void OnUnlockBoost()
    {
        m_BoostTog.gameObject.SetActive(true);
        m_BoostTogBg.gameObject.SetActive(true);
        LayoutRebuilder.ForceRebuildLayoutImmediate(m_BtnsContentTra);
        LayoutRebuilder.ForceRebuildLayoutImmediate(m_BgContentTra);
        
        Singleton<IdleXUserDataController>.Instance.GetUserCommonData().GuideOnceDataModel.SetGuidState(IDLEX_GUIDE_ONCE_KEY.IDLEX_GUIDE_ONCE_KEY_FIRST_CLICK_ADBOOST,GuideState.Guiding);
        ShowBoostGuide();
        Messenger.RemoveListener(IDLEX_GUIDE_ONCE_KEY.IDLEX_GUIDE_ONCE_KEY_WORKER_FIRST_UNLOCK_TO_THREE,OnUnlockBoost);
    }

    /// <summary>
    /// Reveals the map tab; no guide step is attached.
    /// </summary>
    void OnUnlockMap()
    {
        m_MapTog.gameObject.SetActive(true);
        m_MapTogBg.gameObject.SetActive(true);
        LayoutRebuilder.ForceRebuildLayoutImmediate(m_BtnsContentTra);
        LayoutRebuilder.ForceRebuildLayoutImmediate(m_BgContentTra);
        Messenger.RemoveListener(IDLEX_GUIDE_ONCE_KEY.IDLEX_GUIDE_ONCE_KEY_WORKER_FIRST_UNLOCK_TO_FOUR,OnUnlockMap);
    }

    private void ShowStoreGuide()
    {
        // Creates a new icon from the prefab on each call; Init then receives the store tab's
        // RectTransform.
        m_StoreGuideIcon = Instantiate(AssetUtils.GetPrefabView("GuideView/IdleXGuideIcon")).GetComponent<IdleXGuideIcon>();
        m_StoreGuideIcon.Init(IDLEX_GUIDE_ONCE_KEY.IDLEX_GUIDE_ONCE_KEY_FIRST_CLICK_STORE,m_StoreTog.GetComponent<RectTransform>());
        m_StoreGuideIcon.transform.localPosition = GUIDEICONPOS;
        // OnStoreClick broadcasts this key after it saves Complete, and that broadcast removes the
        // icon.
        Messenger.AddListener(IDLEX_GUIDE_ONCE_KEY.IDLEX_GUIDE_ONCE_KEY_FIRST_CLICK_STORE,OnFirstClickStore);
    }
    void ShowPropGuide()
    {
        m_PropGuideIcon = Instantiate(AssetUtils.GetPrefabView("GuideView/IdleXGuideIcon")).GetComponent<IdleXGuideIcon>();
        m_PropGuideIcon.Init(IDLEX_GUIDE_ONCE_KEY.IDLEX_GUIDE_ONCE_KEY_FIRST_CLICK_PROP,m_PropsTog.GetComponent<RectTransform>());
        m_PropGuideIcon.transform.localPosition = GUIDEICONPOS;
        Messenger.AddListener(IDLEX_GUIDE_ONCE_KEY.IDLEX_GUIDE_ONCE_KEY_FIRST_CLICK_PROP,OnFirstClickProp);
    }

    private void ShowBoostGuide()
    {
        m_BoostGuideIcon = Instantiate(AssetUtils.GetPrefabView("GuideView/IdleXGuideIcon")).GetComponent<IdleXGuideIcon>();
        m_BoostGuideIcon.Init(IDLEX_GUIDE_ONCE_KEY.IDLEX_GUIDE_ONCE_KEY_FIRST_CLICK_ADBOOST,m_BoostTog.GetComponent<RectTransform>());
        m_BoostGuideIcon.transform.localPosition = GUIDEICONPOS;
        Messenger.AddListener(IDLEX_GUIDE_ONCE_KEY.IDLEX_GUIDE_ONCE_KEY_FIRST_CLICK_ADBOOST,OnFirstClickBoost);
    }
    
    /// <summary>
    /// The Unity object check skips an icon that is null or already destroyed. The listener is
    /// removed in every case, so it runs once.
    /// </summary>
    private void OnFirstClickStore()
    {
        if (m_StoreGuideIcon)
        {
            m_StoreGuideIcon.SetComplete();
            m_StoreGuideIcon = null;
        }  
        Messenger.RemoveListener(IDLEX_GUIDE_ONCE_KEY.IDLEX_GUIDE_ONCE_KEY_FIRST_CLICK_STORE,OnFirstClickStore);
    }
    
    private void OnFirstClickProp()
    {
        if (m_PropGuideIcon)
        {
            m_PropGuideIcon.SetComplete();
            m_PropGuideIcon = null;
        }  
        Messenger.RemoveListener(IDLEX_GUIDE_ONCE_KEY.IDLEX_GUIDE_ONCE_KEY_FIRST_CLICK_PROP,OnFirstClickProp);
    }
    
    private void OnFirstClickBoost()
    {
        if (m_BoostGuideIcon)
        {
            m_BoostGuideIcon.SetComplete();
            m_BoostGuideIcon = null;
        }  
        Messenger.RemoveListener(IDLEX_GUIDE_ONCE_KEY.IDLEX_GUIDE_ONCE_KEY_FIRST_CLICK_ADBOOST,OnFirstClickBoost);
    }

    /// <summary>
    /// The first prop purchase moves the props click guide from UnComplete to Guiding and shows its
    /// icon.
    /// </summary>
    void OnFirstBuyPropItem()
    {
        
        Singleton<IdleXUserDataController>.Instance.GetUserCommonData().GuideOnceDataModel.SetGuidState(IDLEX_GUIDE_ONCE_KEY.IDLEX_GUIDE_ONCE_KEY_FIRST_CLICK_PROP,GuideState.Guiding);
        ShowPropGuide();
        Messenger.RemoveListener(IDLEX_GUIDE_ONCE_KEY.IDLEX_GUIDE_ONCE_KEY_FIRST_BUY_PROP_ITEM,OnFirstBuyPropItem);
    }

    #endregion
    

    /// <summary>
    /// Removes every listener this view might have added, since which ones are still registered
    /// depends on how far the guides had gone.
    /// </summary>
    private void OnDestroy()
    {
        Messenger.RemoveListener(IDLEX_GUIDE_KEY.IDLEX_GUIDE_KEY_WORKER_FIRST_LEVELUP_TO_TEN,OnUnlockManager);
        Messenger.RemoveListener(IDLEX_GUIDE_ONCE_KEY.IDLEX_GUIDE_ONCE_KEY_FIRST_BUY_PROP_ITEM,OnFirstBuyPropItem);
        Messenger.RemoveListener(IDLEX_GUIDE_ONCE_KEY.IDLEX_GUIDE_ONCE_KEY_WORKER_FIRST_UNLOCK_TO_TWO,OnUnlockStoreAndProps);
        Messenger.RemoveListener(IDLEX_GUIDE_ONCE_KEY.IDLEX_GUIDE_ONCE_KEY_WORKER_FIRST_UNLOCK_TO_THREE,OnUnlockBoost);
        Messenger.RemoveListener(IDLEX_GUIDE_ONCE_KEY.IDLEX_GUIDE_ONCE_KEY_WORKER_FIRST_UNLOCK_TO_FOUR,OnUnlockMap);
        Messenger.RemoveListener(IDLEX_GUIDE_ONCE_KEY.IDLEX_GUIDE_ONCE_KEY_FIRST_BUY_PROP_ITEM,OnFirstBuyPropItem);
        Messenger.RemoveListener(IDLEX_GUIDE_ONCE_KEY.IDLEX_GUIDE_ONCE_KEY_FIRST_CLICK_STORE,OnFirstClickStore);
        Messenger.RemoveListener(IDLEX_GUIDE_ONCE_KEY.IDLEX_GUIDE_ONCE_KEY_FIRST_CLICK_PROP,OnFirstClickProp);
        Messenger.RemoveListener(IDLEX_GUIDE_ONCE_KEY.IDLEX_GUIDE_ONCE_KEY_FIRST_CLICK_ADBOOST,OnFirstClickBoost);
        // Stops the world data from calling back into a destroyed label.
        mIdleXBaseData.OnBoostCoroutineAction-=ChangeBoostTime;
    }

    /// <summary>
    /// Positive seconds are formatted through NumberUnit.TimeFormat; zero or less clears the label,
    /// so no countdown shows when no boost is active.
    /// </summary>
    private void ChangeBoostTime(long time)
    {
        if (time>0)
        {
            m_CountDownText.text = NumberUnit.TimeFormat((int)time);
        }
        else
        {
            m_CountDownText.text = string.Empty;
        }
    }
}
