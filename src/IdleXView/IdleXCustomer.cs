/*
 * Runs one shop customer's visit as a state machine: it opens the door, walks in along the back
 * row, fills a basket from the pickup storage, crosses to the front row, queues, pays at the
 * cashier desk and walks out, then starts over. Each phase method sets State and starts one
 * DOTween sequence whose completion calls the next phase. RefreshData recomputes speeds and
 * restarts the current phase, so each phase method either sets itself up on first entry or resumes
 * from mCurrentStateValue. Queue movement is coordinated through the shared _CustomerView, whose
 * WaitAction and MoveAction events drive the two listeners.
 */
using System.Linq;
using DG.Tweening;
using GameUtil;
using IdleXGameData;
using IdleXModel;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace IdleXView
{
    public class IdleXCustomer : IdleXBaseProducer
    {
        [SerializeField]
        private TextMeshProUGUI m_CurrentAmountText;
        [SerializeField]
        private Transform m_CustomerContent;

        [HideInInspector]
        public IdleXCashierDesk _CashierDesk;

        [HideInInspector]
        public IdleXGoodsStoragePlace _PickUpPlace;

        [HideInInspector]
        public Transform _CustomerFrontContainer;

        [HideInInspector]
        public Transform _CustomerBackContainer;

        [HideInInspector]
        public IdleXCustomerView _CustomerView;


        /// <summary>
        /// Local positions: start and back are used in the back container, front, settle and get
        /// out in the front container.
        /// </summary>
        private static readonly Vector2 CUSTOMER_START_POSTION = new Vector2(131, -131);
        private static readonly Vector2 CUSTOMER_MOVE_BACK_POSTION = new Vector2(-131, -131);
        private static readonly Vector2 CUSTOMER_MOVE_FRONT_POSTION = new Vector2(-409, -297);
        private static readonly Vector2 CUSTOMER_SETTLE_ACCOUNT_POSTION = new Vector2(377, -297);
        private static readonly Vector2 CUSTOMER_GET_OUT_POSTION = new Vector2(596, -297);

        public string[] WalkAnims;
        public string[] WalkWithCarAnims;
        public string[] IdleWithCarAnims;

        /// <summary>
        /// Starts at -1 so the first EnterMarket always creates an avatar; afterwards it is 0 or 1
        /// and indexes the avatar prefab and the three animation name arrays, which therefore need
        /// entries at both indexes.
        /// </summary>
        private int m_CurCustomerIndex = -1;

        private SkeletonGraphic mSkeletonGraphic;

        private float mWalkAnimRate;
        private float mIdleAnimRate;

        /// <summary>
        /// The one running tween for the current phase; each phase kills it before starting its
        /// own, so only one move or progress bar runs at a time.
        /// </summary>
        private Sequence mSenquence;

        private float mNormalBackMoveDistance;
        private float mNormalFrontMoveDistance;
        private float mNormalGetOutDIstance;

        private RectTransform m_RectTransform;

        public CustomerState State;
        /// <summary>
        /// Holds a float (amount paid or loaded so far) during Shopping and Accounting, and the
        /// Vector2 target during GoToTail, so UpdateWorkFlow can resume either.
        /// </summary>
        private object mCurrentStateValue;

        private IdleXCustomerData mCurrentCustomerData;

        /// <summary>
        /// Declared in the order a visit passes through the phases; WaitDoor covers the door
        /// opening delay so TryEnterMarket is not run twice.
        /// </summary>
        public enum CustomerState
        {
            NotWork,
            WaitDoor,
            EnterMarket,
            Shopping,
            GoToTail,
            Waiting,
            GoToAccount,
            Accounting,
            GetOut
        };

        /// <summary>
        /// Reference distances turn a remaining distance into a share of a phase's time: back 131 -
        /// (-131) = 262, front 377 - (-409) = 786, get out 596 - 377 = 219.
        /// </summary>
        void Awake()
        {
            mNormalBackMoveDistance = CUSTOMER_START_POSTION.x - CUSTOMER_MOVE_BACK_POSTION.x;
            mNormalFrontMoveDistance = CUSTOMER_SETTLE_ACCOUNT_POSTION.x - CUSTOMER_MOVE_FRONT_POSTION.x;
            mNormalGetOutDIstance = CUSTOMER_GET_OUT_POSTION.x - CUSTOMER_SETTLE_ACCOUNT_POSTION.x;
            m_RectTransform = GetComponent<RectTransform>();
        }

        /// <summary>
        /// Reacts to another customer joining the queue; a walking customer with goods whose
        /// sibling index is not below the new one, and who is not queued yet, retargets to the spot
        /// behind the current last in line.
        /// </summary>
        void WaitActionlistener(RectTransform rectTrans)
        {
            if (rectTrans == GetComponent<RectTransform>())
            {
                return;
            }

            if ((State == CustomerState.GoToTail || State == CustomerState.GoToAccount) && CurrentAmountCarried > 0 && rectTrans.GetSiblingIndex() <= transform.GetSiblingIndex() && !_CustomerView.WaitingQueue.Contains(m_RectTransform))
            {
                var lastInLine = _CustomerView.WaitingQueue.Last();
                GoToTail(new Vector2(lastInLine.localPosition.x - (lastInLine.rect.width + m_RectTransform.rect.width) / 2f, CUSTOMER_SETTLE_ACCOUNT_POSTION.y));
            }
        }

        /// <summary>
        /// Reacts to another customer moving on: the queue head goes to pay, a queued customer
        /// steps right by the mover's width, a walking one retargets to the tail, and with an empty
        /// queue a walking or waiting customer heads straight to the desk.
        /// </summary>
        void MoveActionlistener(RectTransform rectTrans)
        {
            if (rectTrans == GetComponent<RectTransform>())
            {
                return;
            }

            // Only customers between shopping and paying who carry goods take part in queue
            // shuffling.
            if ((State != CustomerState.GoToTail && State != CustomerState.GoToAccount && State != CustomerState.Waiting) || CurrentAmountCarried <= 0)
            {
                return;
            }

            if (_CustomerView.WaitingQueue.Count > 0)
            {
                if (_CustomerView.WaitingQueue.Peek() == m_RectTransform)
                {
                    GoToAccount();
                }
                else
                {
                    if (State == CustomerState.Waiting)
                    {
                        GoToTail(new Vector2(transform.localPosition.x + rectTrans.rect.width, CUSTOMER_SETTLE_ACCOUNT_POSTION.y));
                    }
                    else
                    {
                        var lastInLine = _CustomerView.WaitingQueue.Last();
                        GoToTail(new Vector2(lastInLine.localPosition.x - (lastInLine.rect.width + m_RectTransform.rect.width) / 2f, CUSTOMER_SETTLE_ACCOUNT_POSTION.y));
                    }
                }
            }
            else
            {
                GoToAccount();
            }
        }

        /// <summary>
        /// MoveTime = 20 / walking speed rate, so a rate of 2 gives 10 seconds; all move durations
        /// below are fractions of it.
        /// </summary>
        public void RefreshData(IdleXCustomerData currentCustomerData)
        {
            mCurrentCustomerData = currentCustomerData;

            IdleXManagerData managerData = Singleton<IdleXUserDataController>.Instance.GetUserData().ManagerDataModel.AssignCustomerManagerData;
            MoveTime = 20 / currentCustomerData.GetCustomerWalkingSpeedRate(managerData);
            LoadAmountPerSecond = currentCustomerData.GetShoppingSpeed(managerData);
            Capacity = currentCustomerData.GetBuyPerCustomer(managerData);

            // Walk animations play relative to the first customer data entry, e.g. rates 1.5 and 1
            // give 1.5x playback.
            mWalkAnimRate = currentCustomerData.GetCustomerWalkingSpeedRate(managerData) / MonoSingleton<IdleXGameDataController>.Instance.GetGameData().CustomerDataList[0].CustomerWalkingSpeedRate;
            // Idle playback takes SkillValueX only while the assigned manager's skill is on with
            // effect id 4, else normal speed.
            mIdleAnimRate = (managerData != null && managerData.isSkillOn && managerData.SkillEffectId == 4) ? managerData.SkillValueX : 1f;
     
            // Restarts the running phase with the new timings; NotWork and WaitDoor have no case
            // and are left as they are.
            UpdateWorkFlow();
        }

        void UpdateWorkFlow()
        {
            switch (State)
            {
                case CustomerState.EnterMarket:
                    EnterMarket();
                    break;
                case CustomerState.Shopping:
                    Shopping();
                    break;
                case CustomerState.GoToTail:
                    GoToTail((Vector2)(mCurrentStateValue));
                    break;
                case CustomerState.Waiting:
                    Waitting();
                    break;
                case CustomerState.GoToAccount:
                    GoToAccount();
                    break;
                case CustomerState.Accounting:
                    Accounting();
                    break;
                case CustomerState.GetOut:
                    GetOut();
                    break;
            }
        }

        protected override void DetermineIsAuto()
        {
            TryEnterMarket();
        }

        /// <summary>
        /// Only a customer that is not working may start; after the door takes 0.5 seconds to open,
        /// EnterMarket runs.
        /// </summary>
        public void TryEnterMarket()
        {
            if (State != CustomerState.NotWork)
            {
                return;
            }
            State = CustomerState.WaitDoor;
            _CustomerView.OpenDoor(.5f, EnterMarket);
        }

        protected override void CurrentWorkflow(System.Action afterFinished)
        {
            Accounting();
        }

        /// <summary>
        /// On first entry it picks an avatar at random, rebuilding it only when the index changes,
        /// and places the customer at the start; on resume it only restarts the walk.
        /// </summary>
        void EnterMarket()
        {
            mSenquence.Kill();

            if (State != CustomerState.EnterMarket)
            {
                int index = Random.Range(0, 2);
                if (index != m_CurCustomerIndex)
                {
                    if (mSkeletonGraphic)
                    {
                        Destroy(mSkeletonGraphic.gameObject);
                    }
                    m_CurCustomerIndex = index;
                    mSkeletonGraphic = Instantiate(AssetUtils.GetGame($"CustomerAvatar{m_CurCustomerIndex}", "GameView/Customer"), m_CustomerContent).GetComponent<SkeletonGraphic>();
                }

                // Removing before adding keeps each listener subscribed once however many visits
                // run; Accounting removes them again.
                _CustomerView.WaitAction -= WaitActionlistener;
                _CustomerView.MoveAction -= MoveActionlistener;

                _CustomerView.WaitAction += WaitActionlistener;
                _CustomerView.MoveAction += MoveActionlistener;

                // Finds the active customer furthest right in the back row so the newcomer can
                // spawn without overlapping it.
                RectTransform rightmost = null;
                for (int i = 0; i < _CustomerBackContainer.childCount; i++)
                {
                    RectTransform rect = _CustomerBackContainer.GetChild(i).GetComponent<RectTransform>();
                    if (rect.gameObject.activeSelf)
                    {
                        if (rightmost == null || rect.localPosition.x > rightmost.localPosition.x)
                        {
                            rightmost = rect;
                        }
                    }
                }
                gameObject.SetActive(true);
                transform.SetParent(_CustomerBackContainer);
                if (rightmost)
                {
                    RectTransform rect = GetComponent<RectTransform>();
                    float offset = CUSTOMER_START_POSTION.x - rightmost.localPosition.x;
                    // Example with both widths 80 and rightmost at x 100: offset 31 is under 80,
                    // so x = 131 + 80 - 31 = 180, half widths apart.
                    if (offset < (rect.rect.width + rightmost.rect.width) / 2f)
                    {
                        transform.localPosition = new Vector2(CUSTOMER_START_POSTION.x + (rect.rect.width + rightmost.rect.width) / 2f - offset, CUSTOMER_START_POSTION.y);
                    }
                    else
                    {
                        transform.localPosition = CUSTOMER_START_POSTION;
                    }
                }
                else
                {
                    transform.localPosition = CUSTOMER_START_POSTION;
                }
                m_CurrentAmountText.gameObject.SetActive(false);
                // Hidden for one frame after reparenting and placing, then shown mirrored on x;
                // Shopping resets the scale to one when the customer crosses to the front row.
                transform.localScale = Vector3.zero;
                StartCoroutine(CoroutineUtil.DelayFrameAction(1, () =>
                {
                    transform.localScale = new Vector3(-1, 1, 1);
                }));
            }
            mSkeletonGraphic.AnimationState.SetAnimation(0, WalkAnims[m_CurCustomerIndex], true).timeScale = mWalkAnimRate;

            // From x 131 the walk takes (262 / 262) * MoveTime / 6; a customer pushed further
            // right walks longer, and one already past the target gets zero.
            float duration = ((transform.localPosition.x - CUSTOMER_MOVE_BACK_POSTION.x) / mNormalBackMoveDistance) * MoveTime * 1 / 6f;
            if (duration < 0)
            {
                duration = 0;
            }
            State = CustomerState.EnterMarket;
            IsWorking = true;
            mSenquence = Move(CUSTOMER_MOVE_BACK_POSTION, duration, Shopping);
        }


        /// <summary>
        /// On first entry the customer reserves min(storage amount, Capacity) and loads it at
        /// LoadAmountPerSecond; on resume only the part not yet loaded remains.
        /// </summary>
        void Shopping()
        {
            mSenquence.Kill();

            float duration;

            if (State != CustomerState.Shopping)
            {
                var amount = _PickUpPlace.CurrentAmount > Capacity ? Capacity : _PickUpPlace.CurrentAmount;
                mSkeletonGraphic.AnimationState.SetEmptyAnimation(0, 0);
                mCurrentStateValue = 0f;
                duration = (float)(amount / LoadAmountPerSecond);
                State = CustomerState.Shopping;
                CurrentAmountCarried = amount;
            }
            else
            {
                duration = (float)((CurrentAmountCarried - (float)(mCurrentStateValue)) / LoadAmountPerSecond);
            }

            if (duration < 0)
            {
                duration = 0;
            }

            // Fraction already loaded, e.g. 30 of 120 gives 0.25, so a resumed progress bar starts
            // where it stopped.
            float progress = CurrentAmountCarried == 0 || (float)mCurrentStateValue == 0 ? 0 : (float)((float)(mCurrentStateValue) / CurrentAmountCarried);

            mSenquence = _CustomerView.ShowLoadingProgress(duration, () =>
            {
                transform.localScale = Vector3.one;

                // Finds the leftmost active customer in the front row so this one is placed to its
                // left without overlap.
                RectTransform leftmost = null;
                for (int i = 0; i < _CustomerFrontContainer.childCount; i++)
                {
                    RectTransform rect = _CustomerFrontContainer.GetChild(i).GetComponent<RectTransform>();
                    if (rect.gameObject.activeSelf)
                    {
                        if (leftmost == null || rect.localPosition.x < leftmost.localPosition.x)
                        {
                            leftmost = rect;
                        }
                    }
                }
                transform.SetParent(_CustomerFrontContainer);
                if (leftmost)
                {
                    RectTransform rect = GetComponent<RectTransform>();
                    float offset = leftmost.localPosition.x - CUSTOMER_MOVE_FRONT_POSTION.x;
                    // Example with widths 80 and leftmost at x -380: offset 29 is under 80, so x =
                    // -409 - 80 + 29 = -460.
                    if (offset < (rect.rect.width + leftmost.rect.width) / 2f)
                    {
                        transform.localPosition = new Vector2(CUSTOMER_MOVE_FRONT_POSTION.x - (rect.rect.width + leftmost.rect.width) / 2f + offset, CUSTOMER_MOVE_FRONT_POSTION.y);
                    }
                    else
                    {
                        transform.localPosition = CUSTOMER_MOVE_FRONT_POSTION;
                    }
                }
                else
                {
                    transform.localPosition = CUSTOMER_MOVE_FRONT_POSTION;
                }

                // If the storage now holds no more than the reserved amount, the customer takes
                // only what is there, possibly zero, which later sends them straight out.
                if (_PickUpPlace.CurrentAmount <= CurrentAmountCarried)
                {
                    CurrentAmountCarried = _PickUpPlace.CurrentAmount;
                }
                mSkeletonGraphic.AnimationState.SetAnimation(0, WalkWithCarAnims[m_CurCustomerIndex], true).timeScale = mWalkAnimRate;

                // Stock is removed only when loading finishes, not when the amount is reserved.
                _PickUpPlace.ReduceStorageAmount(CurrentAmountCarried);
                m_CurrentAmountText.text = NumberUnit.MinifyFormat(CurrentAmountCarried);
                m_CurrentAmountText.gameObject.SetActive(true);

                if (CurrentAmountCarried > 0 && _CustomerView.WaitingQueue.Count > 0)
                {
                    var lastInLine = _CustomerView.WaitingQueue.Last();
                    // Target is half widths left of the last queued customer, e.g. last at 377
                    // with both widths 80 gives 297.
                    float offset = lastInLine.localPosition.x - (lastInLine.rect.width + m_RectTransform.rect.width) / 2f;
                    GoToTail(new Vector2(offset, CUSTOMER_SETTLE_ACCOUNT_POSTION.y));
                }
                else
                {
                    GoToAccount();
                }
            }, progress).Insert(0, DG.Tweening.DOTween.To(() =>
            {
                return (float)(mCurrentStateValue);
            }, (float x) =>
            {
                mCurrentStateValue = x;
            }, (float)CurrentAmountCarried, duration).SetEase(Ease.Linear));

        }

        /// <summary>
        /// Time is the share of the 786-unit front distance still to walk times two thirds of
        /// MoveTime, e.g. from -409 to 377 it is the full 2/3 MoveTime; the target is stored for
        /// resuming.
        /// </summary>
        void GoToTail(Vector2 targetPos)
        {
            float duration = ((targetPos.x - transform.localPosition.x) / mNormalFrontMoveDistance) * MoveTime * 2f / 3f;
            if (duration < 0)
            {
                duration = 0;
            }

            mSenquence?.Kill();
            mCurrentStateValue = targetPos;
            mSkeletonGraphic.AnimationState.SetAnimation(0, WalkWithCarAnims[m_CurCustomerIndex], true).timeScale = mWalkAnimRate;
            State = CustomerState.GoToTail;
            mSenquence = Move(targetPos, duration, Waitting);
        }

        /// <summary>
        /// Walks to the desk position; on arrival an empty basket leaves at once, an auto customer
        /// joins the queue and pays straight away, and otherwise the customer waits for the
        /// workflow to start checkout.
        /// </summary>
        void GoToAccount()
        {
            mSenquence?.Kill();
            mSkeletonGraphic.AnimationState.SetAnimation(0, WalkWithCarAnims[m_CurCustomerIndex], true).timeScale = mWalkAnimRate;

            State = CustomerState.GoToAccount;
            float duration = ((CUSTOMER_SETTLE_ACCOUNT_POSTION.x - transform.localPosition.x) / mNormalFrontMoveDistance) * MoveTime * 2f / 3f;
            if (duration < 0)
            {
                duration = 0;
            }

            mSenquence = Move(CUSTOMER_SETTLE_ACCOUNT_POSTION, duration, () =>
             {
                 mSenquence = null;
                 if (CurrentAmountCarried <= 0)
                 {
                     GetOut();
                 }
                 else if (IsAuto)
                 {
                     _CustomerView.OnCustomerWait(GetComponent<RectTransform>());
                     Accounting();
                 }
                 else
                 {
                     Waitting();
                 }
             });

        }

        /// <summary>
        /// Unsubscribes from queue events on first entry, since a paying customer no longer moves
        /// in line.
        /// </summary>
        void Accounting()
        {
            mSenquence?.Kill();

            if (State != CustomerState.Accounting)
            {
                if (_CustomerView != null)
                {
                    _CustomerView.WaitAction -= WaitActionlistener;
                    _CustomerView.MoveAction -= MoveActionlistener;
                }

                State = CustomerState.Accounting;
                mCurrentStateValue = 0f;
            }

            mSkeletonGraphic.AnimationState.SetAnimation(0, IdleWithCarAnims[m_CurCustomerIndex], true).timeScale = mIdleAnimRate;

            // Paying is sped up by CustomersNum, e.g. 120 carried at 10 per second with 2 gives 6
            // seconds.
            double duration = (CurrentAmountCarried - (float)(mCurrentStateValue)) / (LoadAmountPerSecond * mCurrentCustomerData.CustomersNum);
            if (duration < 0)
            {
                duration = 0;
            }

            float progress = CurrentAmountCarried == 0 || (float)mCurrentStateValue == 0 ? 0 : (float)mCurrentStateValue / (float)CurrentAmountCarried;

            mSenquence = AnimateLoadingOrUnloading(duration, () =>
              {
                  // After payment, leaving starts and OnCustomerMove is called during GetOut's
                  // first entry, before the walk out ends.
                  GetOut(() =>
                  {
                      _CustomerView.OnCustomerMove();
                  });
              }, progress).Insert(0, DG.Tweening.DOTween.To(() =>
            {
                return (float)mCurrentStateValue;
            }, (float x) =>
            {
                mCurrentStateValue = x;
            }, (float)CurrentAmountCarried, (float)duration).SetEase(Ease.Linear));

        }

        /// <summary>
        /// Always restarts the idle animation, but registers with the view's queue only on the
        /// first entry into Waiting.
        /// </summary>
        void Waitting()
        {
            mSkeletonGraphic.AnimationState.SetAnimation(0, IdleWithCarAnims[m_CurCustomerIndex], true).timeScale = mIdleAnimRate;
            if (State == CustomerState.Waiting)
            {
                return;
            }

            State = CustomerState.Waiting;

            _CustomerView.OnCustomerWait(GetComponent<RectTransform>());
        }

        /// <summary>
        /// Time is the share of the 219-unit exit distance still left times MoveTime / 6, e.g. from
        /// 377 it is MoveTime / 6.
        /// </summary>
        void GetOut(System.Action callback = null)
        {
            mSkeletonGraphic.AnimationState.SetAnimation(0, WalkWithCarAnims[m_CurCustomerIndex], true).timeScale = mWalkAnimRate;
            float duration = ((CUSTOMER_GET_OUT_POSTION.x - transform.localPosition.x) / mNormalGetOutDIstance) * MoveTime * 1 / 6f;
            if (duration < 0)
            {
                duration = 0;
            }

            // A restart kills the running walk first, so only the re-timed walk ends the visit.
            mSenquence?.Kill();
            // At the end the customer is hidden, reset to the start and made free again, and
            // DetermineIsAuto may immediately begin the next visit.
            mSenquence = Move(CUSTOMER_GET_OUT_POSTION, duration, () =>
            {
                mSkeletonGraphic.AnimationState.SetAnimation(0, WalkAnims[m_CurCustomerIndex], true).timeScale = mWalkAnimRate;

                m_CurrentAmountText.gameObject.SetActive(false);
                gameObject.SetActive(false);
                transform.localPosition = CUSTOMER_START_POSTION;
                State = CustomerState.NotWork;
                IsWorking = false;

                DetermineIsAuto();
            });

            // The cash payout, storage save and callback happen only on the first entry, so
            // restarting this phase through RefreshData does not pay twice; the payout happens
            // when leaving starts, not when the walk ends.
            if (State != CustomerState.GetOut)
            {
                _CashierDesk.GetCash(CurrentAmountCarried);
                _PickUpPlace.SaveElevatorStorageData();
                CurrentAmountCarried = 0;
                m_CurrentAmountText.text = NumberUnit.MinifyFormat(CurrentAmountCarried);
                State = CustomerState.GetOut;

                callback?.Invoke();
            }
        }
    }
}
