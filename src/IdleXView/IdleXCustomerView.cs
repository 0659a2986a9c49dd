/*
 * Runs the market's customer side. It spawns customers from the user's customer data, animates the
 * sliding doors and a progress bar, and keeps the checkout queue. OnCustomerWait and
 * OnCustomerMove add to and take from that queue and raise WaitAction and MoveAction. A tap on the
 * working button, or an assigned customer manager, starts service for the first waiting customer.
 * Customer upgrades and manager skill changes refresh every customer and add new ones. The guide
 * state decides whether customers enter at start or only after the elevator guide step.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using IdleXModel;
using IdleXGameData;
using UnityEngine;
using UnityEngine.UI;

namespace IdleXView
{
    public class IdleXCustomerView : MonoBehaviour
    {
        /// <summary>
        /// Door X positions when closed and fully open; the right door uses these values and the
        /// left door their negatives. Their gap, 195 - 66 = 129, is the full travel that door
        /// durations are scaled by.
        /// </summary>
        private const float DOOR_CLOSE_POSX = 66;
        private const float DOOR_OPEN_POSX = 195;
        /// <summary>
        /// Whether a customer manager is assigned; copied into IsAuto of every customer created
        /// later.
        /// </summary>
        private bool mIsSetManager;
        private IdleXManagerData mManagerData;

        [SerializeField] private Button m_WorkingBtn;
        
        [SerializeField] private IdleXCashierDesk m_CashierDesk;

        [SerializeField] private IdleXGoodsStoragePlace m_GoodsStoragePlace;
        
        [SerializeField] private Transform m_CustomerInstantiationTra;
        
        [SerializeField] private Transform m_CustomerFrontContainer;

        [SerializeField] private Transform m_progressTra;

        [SerializeField] private GameObject m_progressObj;
        
        [SerializeField] private Transform m_TransDoorLeft;
        
        [SerializeField] private Transform m_TransDoorRight;
        
        [SerializeField] private RectTransform m_GuideContainerTra;

        private IdleXGuideIcon m_GuideIcon;

        /// <summary>
        /// Every spawned customer; entries are added here but never removed.
        /// </summary>
        private List<IdleXCustomer> mCustomersList = new List<IdleXCustomer>();

        //收银队列
        public Queue<RectTransform> WaitingQueue = new Queue<RectTransform>();

        /// <summary>
        /// Raised with a customer's transform on each OnCustomerWait call.
        /// </summary>
        public event Action<RectTransform> WaitAction;

        /// <summary>
        /// Raised with the transform dequeued in OnCustomerMove.
        /// </summary>
        public event Action<RectTransform> MoveAction;

        /// <summary>
        /// Callbacks collected by OpenDoor; each runs once and is cleared when the door finishes
        /// opening.
        /// </summary>
        public event Action OpenDoorAction;

        Tweener leftDoorTweener, rightDoorTweener;

        bool m_IsOpening = false; //是否正在开门

        #region Monobehavior method
        private void Start()
        {
            // Customers are spawned first, so the guide and the manager state applied next reach
            // all of them. The (0, 0) call applies whatever manager is assigned at load.
            InitCustomer();
            InitGuide();
            m_WorkingBtn.onClick.AddListener(WorkingBtnListener);
            OnCustomerManagerChanged(0, 0);
            Singleton<IdleXUserDataController>.Instance.OnCustomerUpgrade += OnLevelUp;
            Singleton<IdleXUserDataController>.Instance.OnCustomerManagerChanged += OnCustomerManagerChanged;
            GameUtil.Messenger.AddListener("IDLEX_GUIDE_KEY_ELEVATOR_FIRST_FINISH", ElevatorFirstFinish);
        }
        
       private void OnDestroy()
       {
           // Unsubscribes from the controller, the messenger and the current manager's skill
           // event, so no handler reaches this destroyed view.
           Singleton<IdleXUserDataController>.Instance.OnCustomerUpgrade -= OnLevelUp;
           Singleton<IdleXUserDataController>.Instance.OnCustomerManagerChanged -= OnCustomerManagerChanged;
           GameUtil.Messenger.RemoveListener("IDLEX_GUIDE_KEY_ELEVATOR_FIRST_FINISH", ElevatorFirstFinish);
           if (mManagerData != null)
           {
               mManagerData.OnSkillEffectChange -= OnLevelUp;
           }
       }
   #endregion

        #region Private method
        private void InitCustomer()
        {
            IdleXCustomerData customerData = Singleton<IdleXUserDataController>.Instance.GetUserData().CustomerDataModel.CustomerData;
            // Spawns CustomersNum customers without sending them in; InitGuide or
            // ElevatorFirstFinish starts their entry.
            for (int i = 0; i < customerData.CustomersNum; i++)
            {
                AddNewCustomer(customerData);
            }
            
        }

        private void EnterMarket()
        {
            for (int i = 0; i < mCustomersList.Count; i++)
            {
                mCustomersList[i].TryEnterMarket();
            }
        }
        #endregion

        #region Public method
        /// <summary>
        /// Duration scales with the right door's remaining travel. With time 0.5 it is (195 - 66) /
        /// 129 * 0.5 = 0.5 s from closed (66), and 0.25 s from halfway (130.5). A callback is
        /// queued even while an open is running, so it runs when that open completes.
        /// </summary>
        public void OpenDoor(float time = 0.5f, Action afterFinish = null)
        {
            if (afterFinish != null)
            {
                OpenDoorAction += afterFinish;
            }
            // A second request while opening only adds its callback and leaves the running tweens
            // alone.
            if (m_IsOpening)
                return;
            KillDoorTweener();
            m_IsOpening = true;
            time = (DOOR_OPEN_POSX - m_TransDoorRight.localPosition.x) / 129 * time;
            // Past the open position the remaining travel is negative, so the duration is floored
            // at zero.
            time = time >= 0 ? time : 0;
            leftDoorTweener = m_TransDoorLeft.DOLocalMoveX(-DOOR_OPEN_POSX, time).SetEase(Ease.Linear);
            // Only the right door's completion runs the callbacks. Both doors share one duration,
            // so they finish together, and the doors then start closing on their own.
            rightDoorTweener = m_TransDoorRight.DOLocalMoveX(DOOR_OPEN_POSX, time).SetEase(Ease.Linear).OnComplete(() =>
            {
                if (OpenDoorAction != null)
                {
                    OpenDoorAction();
                    // Cleared after the call, so each callback serves one opening only.
                    OpenDoorAction = null;
                }
                m_IsOpening = false;
                CloseDoor(0.5f);
            });

        }

        /// <summary>
        /// Uses the same scaling toward 66: right door at 195 with time 0.5 gives (195 - 66) / 129
        /// * 0.5 = 0.5 s.
        /// </summary>
        public void CloseDoor(float time = 0.5f)
        {
            KillDoorTweener();
            time = (m_TransDoorRight.localPosition.x - DOOR_CLOSE_POSX) / 129 * time;
            leftDoorTweener = m_TransDoorLeft.DOLocalMoveX(-DOOR_CLOSE_POSX, time).SetEase(Ease.Linear);
            rightDoorTweener = m_TransDoorRight.DOLocalMoveX(DOOR_CLOSE_POSX, time).SetEase(Ease.Linear);
        }

        private void KillDoorTweener()
        {
            // Kill(false) stops the tweens without snapping them to their end, so the next move
            // starts from where the doors are.
            if (leftDoorTweener != null)
                leftDoorTweener.Kill(false);
            if (rightDoorTweener != null)
                rightDoorTweener.Kill(false);
        }

        /// <summary>
        /// Runs on customer upgrades and on the assigned manager's skill changes. Every customer
        /// re-reads the customer data, then new customers are added and sent in at once until the
        /// count reaches CustomersNum. A lower CustomersNum removes nobody.
        /// </summary>
        void OnLevelUp()
        {
            IdleXCustomerData data = Singleton<IdleXUserDataController>.Instance.GetUserData().CustomerDataModel.CustomerData;
            if (mCustomersList.Count > 0)
            {
                foreach (IdleXCustomer item in mCustomersList)
                {
                    item.RefreshData(data);
                }
            }

            while (data.CustomersNum > mCustomersList.Count)
            {
                this.AddNewCustomer(data).TryEnterMarket();
            }
        }

        IdleXCustomer AddNewCustomer(IdleXCustomerData currentCustomerData)
        {
            // Each customer gets the shared desk, pickup place, both containers and this view.
            // Through IsAuto it also takes on the current manager state.
            IdleXCustomer customer = Instantiate(AssetUtils.GetGame("Customer", "GameView/Customer"), m_CustomerInstantiationTra).GetComponent<IdleXCustomer>();
            customer._CashierDesk = m_CashierDesk;
            customer._PickUpPlace = m_GoodsStoragePlace;
            customer._CustomerBackContainer = m_CustomerInstantiationTra;
            customer._CustomerFrontContainer = m_CustomerFrontContainer;
            customer._CustomerView = this;
            customer.IsAuto = mIsSetManager;
            customer.RefreshData(currentCustomerData);
            mCustomersList.Add(customer);
            return customer;
        }
        #endregion
        
        private void WorkingBtnListener()
        {
            HQSound.PlaySound("IdleXButtonSound");

            Singleton<EventLogger>.Instance.LogEvent("main_scene", "click", "sale");

            // Taps do nothing until the first-customer guide has started.
            if (Singleton<IdleXUserDataController>.Instance.GetUserData().GuideDataModel.GetGuidState("IDLEX_GUIDE_KEY_FIRST_CLICK_CUSTOMER")==GuideState.NoGuided)
            {
                return;
            }
            // A tap serves at most one customer. It serves none while anyone is accounting;
            // otherwise it serves the first waiting customer in queue order.
            if (mCustomersList.Count > 0)
            {
                foreach (IdleXCustomer item in mCustomersList)
                {
                    if (item.State == IdleXCustomer.CustomerState.Accounting)
                    {
                        return;
                    }
                }
                foreach (RectTransform item in WaitingQueue)
                {
                    IdleXCustomer customer = item.GetComponent<IdleXCustomer>();
                    if (customer && customer.State == IdleXCustomer.CustomerState.Waiting)
                    {
                        customer.DoWorking();
                        // The first successful tap completes the guide icon and drops the
                        // reference, so later taps skip this.
                        if (m_GuideIcon)
                        {
                            m_GuideIcon.SetComplete();
                            m_GuideIcon = null;
                        }
                        break;
                    }
                }
            }
        }

        //管理器相关
        void OnCustomerManagerChanged(int addIndex , int removeIndex)
        {
            // The indices are not used; only the current assignment matters. With a manager, every
            // customer becomes automatic and the queue is kicked off. Without one, every customer
            // goes back to manual.
            if (Singleton<IdleXUserDataController>.Instance.GetUserData().ManagerDataModel.AssignCustomerManagerData != null)
            {
                mManagerData = Singleton<IdleXUserDataController>.Instance.GetUserData().ManagerDataModel.AssignCustomerManagerData;
                mManagerData.OnSkillEffectChange += OnLevelUp;//有管理器掉了技能也要改变
                mIsSetManager = true;
                for (int i = 0; i < mCustomersList.Count; i++)
                {
                    IdleXCustomer item = mCustomersList[i];
                    item.IsAuto = true;
                }
                // Walks the queue from the front, skipping entries without a customer. If one is
                // already accounting nothing starts; otherwise the first waiting one begins
                // working.
                foreach (RectTransform item in WaitingQueue)
                {
                    IdleXCustomer customer = item.GetComponent<IdleXCustomer>();
                    if (!customer)
                    {
                        continue;
                    }
                    if (customer.State == IdleXCustomer.CustomerState.Accounting)
                    {
                        break;
                    }
                    else if (customer.State == IdleXCustomer.CustomerState.Waiting)
                    {
                        customer.DoWorking();
                        break;
                    }
                }
            }
            else
            {
                mIsSetManager = false;
                foreach (IdleXCustomer customer in mCustomersList)
                {
                    customer.IsAuto = false;
                }
            }
        }

        /// <summary>
        /// 显示进度条
        /// </summary>
        /// <param name="time"></param>
        /// <param name="afterFinished"></param>
        /// <param name="startValue"></param>
        public Sequence ShowLoadingProgress(float time, Action afterFinished,float startValue = 0)
        {
            // The bar grows along X only. With startValue 0.5 and time 1 it goes linearly from
            // half to full width in one second; the duration is not shortened by the start value.
            Vector3 startScale = new Vector3(startValue, 1, 1);
            // A visible bar may still have a scale tween running; it is killed so two tweens don't
            // drive the same scale.
            if (m_progressObj.activeInHierarchy)
            {
                m_progressTra.DOKill();
            }
            m_progressTra.localScale = startScale;
            m_progressObj.gameObject.SetActive(true);
            // The caller can keep or kill the returned sequence; afterFinished runs after the bar
            // is hidden.
            return DOTween.Sequence()
                .Append(m_progressTra.DOScale(Vector3.one, time).SetEase(Ease.Linear))
                .AppendCallback(() =>
            {
                m_progressObj.gameObject.SetActive(false);
                if (afterFinished != null)
                {
                    afterFinished();
                }
            });
        }

        

        /// <summary>
        /// 客户到柜台等待
        /// </summary>
        /// <param name="rectTrans"></param>
        public void OnCustomerWait(RectTransform rectTrans)
        {
            // A transform is enqueued once only, but WaitAction fires on every call, repeats
            // included.
            if (!WaitingQueue.Contains(rectTrans))
            {
                WaitingQueue.Enqueue(rectTrans);
            }
            if (WaitAction != null)
            {
                WaitAction(rectTrans);
            }
        }

        public void OnCustomerMove()
        {
            // The front entry is removed and passed to MoveAction, whichever customer calls;
            // Queue.Dequeue throws when the queue is empty.
            RectTransform leavingTrans = WaitingQueue.Dequeue();
            if (MoveAction != null)
            {
                MoveAction(leavingTrans);
            }
        }

        #region Guide
        private void InitGuide()
        {
            // Guiding and Complete send the stored customers in right away, and Guiding also waits
            // for the first customer to reach the counter. NoGuided keeps them out until the
            // elevator guide message arrives.
            switch (Singleton<IdleXUserDataController>.Instance.GetUserData().GuideDataModel.GetGuidState("IDLEX_GUIDE_KEY_FIRST_CLICK_CUSTOMER"))
            {
                case GuideState.Guiding:
                    this.EnterMarket();
                    this.WaitAction += this.OnFirstAccount;
                    break;
                case GuideState.Complete:
                    this.EnterMarket();
                    break;
            }
        }

        /// <summary>
        /// Handler for the elevator guide-finished message: customers enter and the first-customer
        /// guide moves to Guiding.
        /// </summary>
        private void ElevatorFirstFinish()
        {
            EnterMarket();
            Singleton<IdleXUserDataController>.Instance.GetUserData().GuideDataModel.SetGuidState("IDLEX_GUIDE_KEY_FIRST_CLICK_CUSTOMER", GuideState.Guiding);
            this.WaitAction += this.OnFirstAccount;
        }

        /// <summary>
        /// Runs on the first customer wait after the guide starts. It places the guide icon at a
        /// fixed offset in the guide container, then unsubscribes itself so it runs once.
        /// </summary>
        private void OnFirstAccount(RectTransform trans)
        {
            this.EnterMarket();
            this.m_GuideIcon = Instantiate(AssetUtils.GetPrefabView("GuideView/IdleXGuideIcon", true)).GetComponent<IdleXGuideIcon>();
            this.m_GuideIcon.Init("IDLEX_GUIDE_KEY_FIRST_CLICK_CUSTOMER", m_GuideContainerTra,false,new Vector2(103,-50));
            this.WaitAction -= this.OnFirstAccount;
        }
        #endregion
    }
}
