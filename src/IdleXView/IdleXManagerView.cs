/*
 * Drives the manager hiring dialog for one manager type: the assigned manager, the hired list, the
 * hire cost and a hire button that is enabled by current cash. HireManagerType, and for workers
 * CurrentWorkerLayer, must be set before InitView, which loads the ids, tabs, cost, assigned
 * manager and hired list before calling ShowTab. Events from the user data controller feed back
 * in: a hire is auto-assigned when no manager is assigned, and hires, deletions and assignments
 * all rebuild the list. mInsertIndex and mHiredManagerData carry the new manager from an event
 * through tab selection to the list rebuild, animation and scroll, and are then cleared.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using IdleXGameData;
using IdleXModel;
using System.Collections.Generic;
using GameUtil;

namespace IdleXView
{
    public class IdleXManagerView : MonoBehaviour
    {
        [SerializeField] Button m_BtnHire;
        [SerializeField] Button m_BtnBack;
        [SerializeField] GameObject m_GOAssignedManager;
        [SerializeField] GameObject m_GOManagerItem;
        [SerializeField] GameObject m_GOLine;
        [SerializeField] ScrollRect m_SRList;
        [SerializeField] TextMeshProUGUI m_TxtCost;
        [SerializeField] Image m_ImgTitle;
        [SerializeField] ToggleGroup m_TGManagerEffect;
        [SerializeField] TextMeshProUGUI m_TxtTitle;
        public ManagerType HireManagerType;
        /// <summary>
        /// 1-based worker layer. InitAssignedManager reads element CurrentWorkerLayer - 1, so for
        /// the Worker type it must be 1 or more before InitView.
        /// </summary>
        public int CurrentWorkerLayer = -1;

        private IdleXManagerData mAssignedManagerData;
        private IdleXManagerData mHiredManagerData;

        /// <summary>
        /// Event indexes such as insertIndex are read directly against this list, which is fetched
        /// once in GetManagerData.
        /// </summary>
        private List<IdleXManagerData> mManagerDataList;
        private double mCost;

        /// <summary>
        /// A value of -1 means no new manager is pending. Hire and assign events set it, and
        /// ProcessHiredManagerShow consumes it and resets it to -1.
        /// </summary>
        private int mInsertIndex = -1;

        /// <summary>
        /// Effect ids that have their own tab, in tab order. Tab i filters by entry i, and the tab
        /// right after the last id shows every manager whose effect is not in this list.
        /// </summary>
        private List<int> mManagerEffectIDs;


        private void Awake()
        {
            Singleton<EventLogger>.Instance.LogEvent("dialog_manager", "action", "show");
            IdleXUserDataController.Instance.OnHireManager += OnHireManager;
            IdleXUserDataController.Instance.OnDeleteManager += OnDeleteManager;
            // The customer and elevator events bind the two-argument OnManagerAssign. The worker
            // event binds the three-argument overload, which also records the layer. Each event's
            // delegate type selects the overload.
            IdleXUserDataController.Instance.OnCustomerManagerChanged += OnManagerAssign;
            IdleXUserDataController.Instance.OnElevatorManagerChanged += OnManagerAssign;
            IdleXUserDataController.Instance.OnWorkerManagerChanged += OnManagerAssign;
            // Runs on every cash change so the hire button follows affordability.
            IdleXUserDataController.Instance.OnCashChanged += InitHireButton;
            m_BtnBack.onClick.AddListener(() =>
            {
                HQSound.PlaySound("IdleXButtonSound", false, 1f);
                IdleXWindowManager.CloseView("ManagerView/IdleXManagerView", null);
            });

        }

        /// <summary>
        /// Order matters here. InitManagerEffectIds must run before InitScrollViewTabs, which reads
        /// the ids for tab icons. InitCost must run before InitHireButton, which compares cash with
        /// mCost.
        /// </summary>
        public void InitView()
        {
            InitTitle();
            InitManagerEffectIds();
            InitScrollViewTabs();
            InitCost();
            InitAssignedManager(true);
            GetManagerData();
            InitHireButton();
            // 展示Tabs，需要放到所有Data获取之后
            ShowTab();
        }

        /// <summary>
        /// Removes every handler added in Awake so the controller's events no longer call into this
        /// destroyed view.
        /// </summary>
        private void OnDestroy()
        {
            IdleXUserDataController.Instance.OnHireManager -= OnHireManager;
            IdleXUserDataController.Instance.OnDeleteManager -= OnDeleteManager;
            IdleXUserDataController.Instance.OnCustomerManagerChanged -= OnManagerAssign;
            IdleXUserDataController.Instance.OnElevatorManagerChanged -= OnManagerAssign;
            IdleXUserDataController.Instance.OnWorkerManagerChanged -= OnManagerAssign;
            IdleXUserDataController.Instance.OnCashChanged -= InitHireButton;
        }

        private void InitTitle()
        {
            switch (HireManagerType)
            {
                case ManagerType.Customer:
                    m_TxtTitle.text = "MARKET MANAGER";
                    break;
                case ManagerType.Elevator:
                    m_TxtTitle.text = "ELEVATOR MANAGER";
                    break;
                case ManagerType.Worker:
                    m_TxtTitle.text = "BUSINESS MANAGER";
                    break;
            }
        }

        private void InitCost()
        {
            // Called again after each hire, so the label and the cash check always use the latest
            // computed cost.
            mCost = IdleXGameDataCalculater.CalculateManagerCost(HireManagerType);
            m_TxtCost.text = NumberUnit.MinifyFormat(mCost);
        }

        private void InitHireButton()
        {
            // Listeners are cleared first because this runs on every cash change. Without that,
            // repeated calls would stack several hire handlers. When cash is short, the button is
            // only disabled and has no listener.
            m_BtnHire.onClick.RemoveAllListeners();
            if (IdleXUserDataController.Instance.GetUserCommonData().GetCurrentCash() >= mCost)
            {
                m_BtnHire.interactable = true;
                m_BtnHire.onClick.AddListener(() =>
                {
                    HQSound.PlaySound("IdleXButtonSound", false, 1f);
                    Singleton<EventLogger>.Instance.LogEvent("dialog_manager", "action", "hire");

                    // Tracking runs before HireManager, so it records the manager count from
                    // before this hire, together with the cost shown.
                    Singleton<IdleXXiBehaviorTrackHelper>.Instance.TrackHireManager(HireManagerType, IdleXGameDataCalculater.GetManagerNum(HireManagerType), mCost);
                    IdleXUserDataController.Instance.HireManager(HireManagerType);
                });
            }
            else
            {
                m_BtnHire.interactable = false;
            }
        }

        /// <summary>
        /// Loads the manager assigned to this type into the assigned slot, showing the slot only
        /// when one exists. For workers the slot belongs to CurrentWorkerLayer, so layer 1 reads
        /// element 0. isInit is passed through to the item's Refresh.
        /// </summary>
        private void InitAssignedManager(bool isInit)
        {
            switch (HireManagerType)
            {
                case ManagerType.Customer:
                    mAssignedManagerData = IdleXUserDataController.Instance.GetUserData().ManagerDataModel.AssignCustomerManagerData;
                    break;
                case ManagerType.Elevator:
                    mAssignedManagerData = IdleXUserDataController.Instance.GetUserData().ManagerDataModel.AssignElevatorManagerData;
                    break;
                case ManagerType.Worker:
                    mAssignedManagerData = IdleXUserDataController.Instance.GetUserData().ManagerDataModel.AssignWorkerManagerDataList[CurrentWorkerLayer - 1];
                    break;
            }
            m_GOAssignedManager.SetActive(mAssignedManagerData != null);
            if (m_GOAssignedManager.activeSelf)
            {
                m_GOAssignedManager.GetComponent<IdleXManagerItem>().Refresh(mAssignedManagerData, true, CurrentWorkerLayer, isInit);
            }
        }

        /// <summary>
        /// Only InitView calls this. Later handlers index mManagerDataList without fetching it
        /// again.
        /// </summary>
        private void GetManagerData()
        {
            switch (HireManagerType)
            {
                case ManagerType.Customer:
                    mManagerDataList = IdleXUserDataController.Instance.GetUserData().ManagerDataModel.HiredCustomerManagerData;
                    break;
                case ManagerType.Elevator:
                    mManagerDataList = IdleXUserDataController.Instance.GetUserData().ManagerDataModel.HiredElevatorManagerData;
                    break;
                case ManagerType.Worker:
                    mManagerDataList = IdleXUserDataController.Instance.GetUserData().ManagerDataModel.HiredWorkerManagerData;
                    break;
            }
        }

        /// <summary>
        /// insertIndex is the new manager's position in mManagerDataList. When nothing is assigned
        /// for this type, the new manager is assigned at once through the controller. Then cost,
        /// button and list are refreshed, and ShowTab consumes mInsertIndex to select the new
        /// manager's tab and highlight it.
        /// </summary>
        private void OnHireManager(int insertIndex)
        {
            mInsertIndex = insertIndex;
            if (mAssignedManagerData == null)
            {
                switch (HireManagerType)
                {
                    case ManagerType.Customer:
                        IdleXUserDataController.Instance.ChangeCustomerManager(true, mManagerDataList[insertIndex]);
                        break;
                    case ManagerType.Elevator:
                        IdleXUserDataController.Instance.ChangeElevatorManager(true, mManagerDataList[insertIndex]);
                        break;
                    case ManagerType.Worker:
                        IdleXUserDataController.Instance.ChangeWorkerManager(true, mManagerDataList[insertIndex], CurrentWorkerLayer);
                        break;
                }
            }
            InitCost();
            InitHireButton();
            ShowTab();
        }

        /// <summary>
        /// The removed id is not used. The list is simply rebuilt from mManagerDataList as it now
        /// stands.
        /// </summary>
        private void OnDeleteManager(int removedManagerId)
        {
            ShowTab();
        }

        /// <summary>
        /// Selects the tab matching the new manager's skill. An id not in mManagerEffectIDs selects
        /// the catch-all tab that follows the id tabs.
        /// </summary>
        private void ProcessHiredManagerShow()
        {
            if (mInsertIndex != -1)
            {
                mHiredManagerData = mManagerDataList[mInsertIndex];
                mInsertIndex = -1;
                // Example: with three ids, a manager whose effect matches the second id selects
                // tab 1, and an effect not in the list selects tab 3, the catch-all.
                var index = mManagerEffectIDs.Contains(mHiredManagerData.SkillEffectId) ? mManagerEffectIDs.IndexOf(mHiredManagerData.SkillEffectId) : mManagerEffectIDs.Count;
                // Setting isOn fires the toggle listener. That listener skips its own refresh
                // because mHiredManagerData is now set, so ShowTab rebuilds the list only once.
                if (m_TGManagerEffect.gameObject.activeSelf)
                {
                    m_TGManagerEffect.transform.GetChild(index).GetComponent<Toggle>().isOn = true;
                }
            }
        }

        private void ShowTab()
        {
            ProcessHiredManagerShow();
            // The tab bar shows at 10 or more hired managers and hides below 10. The current state
            // is checked so the layout offsets change only on a transition. Because
            // ProcessHiredManagerShow runs first, a hire that takes the count from 9 to 10 selects
            // no tab, and the list filters by whichever tab is already on.
            if (!m_TGManagerEffect.gameObject.activeSelf && mManagerDataList.Count >= 10)
            {
                m_TGManagerEffect.gameObject.SetActive(true);
                m_GOLine.SetActive(true);
                // Moves the top edge of the list down by the tab bar height plus 24 so the bar and
                // divider line fit above it.
                m_SRList.GetComponent<RectTransform>().offsetMax = new Vector2(0, -m_TGManagerEffect.GetComponent<RectTransform>().sizeDelta.y - 24);
            }
            else if (m_TGManagerEffect.gameObject.activeSelf && mManagerDataList.Count < 10)
            {
                m_TGManagerEffect.gameObject.SetActive(false);
                m_GOLine.SetActive(false);
                // Puts the list's top edge back just below the title image.
                m_SRList.GetComponent<RectTransform>().offsetMax = new Vector2(0, -m_ImgTitle.GetComponent<RectTransform>().sizeDelta.y);
            }
            RefreshScrollViewContent();
        }

        private void InitScrollViewTabs()
        {
            // Customers hide children 3 and 4; the other types hide only child 4. Only the
            // remaining active tabs get icons and listeners.
            if (HireManagerType == ManagerType.Customer)
            {
                m_TGManagerEffect.transform.GetChild(4).gameObject.SetActive(false);
                m_TGManagerEffect.transform.GetChild(3).gameObject.SetActive(false);
            }
            else
            {
                m_TGManagerEffect.transform.GetChild(4).gameObject.SetActive(false);
            }
            for (int i = 0; i < m_TGManagerEffect.transform.childCount; i++)
            {
                if (m_TGManagerEffect.transform.GetChild(i).gameObject.activeSelf)
                {
                    var item = m_TGManagerEffect.transform.GetChild(i).GetComponent<Toggle>();
                    // Tabs past the id count get no loaded icon. The first of them is the
                    // catch-all tab.
                    if (i < mManagerEffectIDs.Count)
                    {
                        item.transform.GetChild(1).GetComponent<Image>().sprite = SpriteLoadHelper.LoadSprite("ManagerView", "ix_manager_skill_tab_" + mManagerEffectIDs[i]);
                    }
                    // On select, the list is rebuilt unless a hire is pending, because ShowTab's
                    // own rebuild handles that case. On deselect, the icon is tinted;
                    // RefreshScrollViewContent sets the selected icon back to white.
                    item.onValueChanged.AddListener(isOn =>
                    {
                        if (isOn && m_TGManagerEffect.gameObject.activeSelf && mHiredManagerData == null)
                        {
                            RefreshScrollViewContent();
                        }
                        if (!isOn)
                        {
                            item.transform.GetChild(1).GetComponent<Image>().color = "#A5E3FF".HexToColor();
                        }
                    });
                }
            }

        }



        private void InitManagerEffectIds()
        {
            switch (HireManagerType)
            {
                case ManagerType.Customer:
                    mManagerEffectIDs = IdleXManagerEffectIds.CustomManagerEffectIds;
                    break;
                case ManagerType.Elevator:
                    mManagerEffectIDs = IdleXManagerEffectIds.ElevatorManagerEffectIds;
                    break;
                case ManagerType.Worker:
                    mManagerEffectIDs = IdleXManagerEffectIds.WorkerManagerEffectIds;
                    break;
            }
        }

        private void RefreshScrollViewContent()
        {
            if (m_TGManagerEffect.gameObject.activeSelf)
            {
                var tabIndex = 0;
                var activeToggles = m_TGManagerEffect.ActiveToggles();
                foreach (var toggle in activeToggles)
                {
                    if (toggle.isOn)
                    {
                        // The toggle's name, not its child index, gives the tab, so tab objects
                        // must be named by their 1-based position. For example, the name "2" gives
                        // tab 1. Any non-numeric name makes int.Parse throw.
                        tabIndex = int.Parse(toggle.name) - 1;
                        toggle.transform.GetChild(1).GetComponent<Image>().color = "#ffffff".HexToColor();
                        break;
                    }
                }
                // When tabIndex equals the id count, this is the catch-all tab. It becomes -1,
                // which matches every manager whose effect has no tab of its own.
                var effectId = tabIndex == mManagerEffectIDs.Count ? -1 : mManagerEffectIDs[tabIndex];
                ClearAllChild(m_SRList.content);
                // tabIndex is reused here as the row index of the new hire within the filtered
                // list.
                tabIndex = 0;
                var index = 0;
                foreach (var managerData in mManagerDataList)
                {
                    if ((effectId != -1 && managerData.SkillEffectId == effectId) || (effectId == -1 && !mManagerEffectIDs.Contains(managerData.SkillEffectId)))
                    {
                        var go = AssetUtils.AddViewByPrefab(m_GOManagerItem, m_SRList.content.gameObject);
                        go.GetComponent<IdleXManagerItem>().Refresh(managerData, false, CurrentWorkerLayer, false);
                        if (mHiredManagerData != null && managerData == mHiredManagerData)
                        {
                            go.GetComponent<IdleXManagerItem>().ShowAnim();
                            tabIndex = index;
                        }
                        index++;
                    }
                }
                // Receives the new hire's position within the filtered rows. If no hire is
                // pending, it receives 0 and does nothing.
                TopManager(tabIndex);
            }
            else
            {
                // With the tab bar hidden, every hired manager is listed without filtering.
                ClearAllChild(m_SRList.content);
                var hiredIndex = 0;
                var index = 0;
                foreach (var managerData in mManagerDataList)
                {
                    var go = AssetUtils.AddViewByPrefab(m_GOManagerItem, m_SRList.content.gameObject);
                    go.GetComponent<IdleXManagerItem>().Refresh(managerData, false, CurrentWorkerLayer, false);
                    if (mHiredManagerData != null && managerData == mHiredManagerData)
                    {
                        go.GetComponent<IdleXManagerItem>().ShowAnim();
                        hiredIndex = index;
                    }
                    index++;
                }
                TopManager(hiredIndex);
            }
        }




        private void TopManager(int index)
        {
            // Scrolls only when a hire was just shown, then clears mHiredManagerData so later
            // rebuilds neither animate nor scroll. The content moves 273 per preceding row; for
            // example, row 3 puts it at y 819.
            if (mHiredManagerData != null)
            {
                m_SRList.content.localPosition = new Vector3(0, (float)(index * 273), 0);
                mHiredManagerData = null;
            }
        }

        public void ClearAllChild(Transform transform)
        {
            if (transform == null)
            {
                return;
            }
            for (int i = 0; i < transform.childCount; ++i)
            {
                // Destroy is deferred to the end of the frame in Unity, so DetachChildren
                // unparents the children at once. That keeps rows added right after this from
                // sharing the content with objects still being destroyed.
                Destroy(transform.GetChild(i).gameObject);
            }
            transform.DetachChildren();
        }

        private void OnManagerAssign(int insertIndex, int removeIndex)
        {
            // Treats the assigned or inserted manager as pending, so ShowTab selects its tab and
            // highlights it. InitAssignedManager passes isInit false to the assigned item.
            mInsertIndex = insertIndex;
            InitAssignedManager(false);
            ShowTab();
        }

        private void OnManagerAssign(int layer, int insertIndex, int removeIndex)
        {
            // Records the event's layer first, so InitAssignedManager reads that layer's slot.
            CurrentWorkerLayer = layer;
            OnManagerAssign(insertIndex, removeIndex);
        }
    }
}
