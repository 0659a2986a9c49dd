/*
 * Builds and drives one production floor. InitWorker instantiates up to three worker objects from
 * the floor's data, larger worker counts raise capacity on the existing ones, and the view
 * subscribes to upgrade and manager-change events. A tap or an assigned manager starts the workers
 * in a staggered cycle, and level-ups re-read data through Refresh. CurFloorIndex is 0-based while
 * events and child buttons use 1-based layers, and InitWorker reads it, so it is set first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using GameUtil;
using IdleXGameData;
using IdleXModel;
using IdleXRoot;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace IdleXView
{
    public class IdleXWorkerView : MonoBehaviour
    {
        /// <summary>
        /// Seconds between starting consecutive workers; worker i starts after i times this value,
        /// so the third worker starts after 0.6 s.
        /// </summary>
        public const float WORKERWORKDELAY = 0.3f;

        [SerializeField]
        private TextMeshProUGUI m_FloorText;
        [SerializeField]
        private Image m_BackgroundImg;
        [SerializeField]
        private Button m_WorkingBtn;
        [SerializeField]
        private WorkerUpgradeButton m_WorkingUpgradeButton;
        [SerializeField]
        private WorkerManagerButton m_WorkingManagerButton;
        [SerializeField]
        private IdleXManagerSkillButton m_ManagerSkillButton;
        [SerializeField]
        private Transform m_WorkerInstantiationTra;
        [SerializeField]
        private Transform m_GoodsContainerTransform;
        [SerializeField]
        private IdleXConveyorAnimation m_ConveyorAnimation;
        [SerializeField]
        private IdleXWorkerBarrierView m_WorkerBarrierView;
        [SerializeField]
        private RectTransform m_GuideContainerTra;

        private GameObject m_WorkerPrefabObj;

        /// <summary>
        /// Holds at most three instantiated workers; counts above three are represented by
        /// CapacityMultiple instead.
        /// </summary>
        private List<IdleXWorker> mWorkersList = new List<IdleXWorker>();

        [HideInInspector]
        public int CurFloorIndex = 0;
        public Action OnUnlockNewFloor;

        public IdleXGoodsStoragePlace _GoodsStoragePlace;
        public IdleXWorkerLockView _WorkerLockView;

        /// <summary>
        /// True while a manager is assigned; DoAutoWorking polls it to stop waiting, and Refresh
        /// uses it to let new workers join the automatic cycle.
        /// </summary>
        private bool mIsSetManager = false;
        private IdleXManagerData mManagerData;
        private Coroutine mAutoWorkingCoroutine;
        private IdleXGuideIcon m_GuideIcon;

        public void InitWorker(IdleXModel.IdleXWorkerData workerData, bool isUnlock)
        {
            m_WorkingUpgradeButton.CurrentLayer = CurFloorIndex + 1;
            m_WorkingManagerButton.CurrentLayer = CurFloorIndex + 1;
            m_ManagerSkillButton.WorkerLayer = CurFloorIndex + 1;
            m_ManagerSkillButton.InitView();

            m_FloorText.text = (CurFloorIndex + 1).ToString();
            // Every five floors share one barrier: indexes 0 to 4 use barrier 0, 5 to 9 use
            // barrier 1.
            m_WorkerBarrierView.CurBarrierIndex = CurFloorIndex / 5;
            m_ConveyorAnimation.Speed = workerData.GetTrackMovementSpeedRate(Singleton<IdleXUserDataController>.Instance.GetUserData().ManagerDataModel.AssignWorkerManagerDataList[CurFloorIndex]);
            // Runs before the loop below because it loads m_WorkerPrefabObj, which AddNewWorker
            // instantiates.
            SetCurrentInfo();
            // With WorkerNum 5, workers 0 to 2 are created, then i = 3 and 4 raise the
            // CapacityMultiple of workers 0 and 1 to 2; with 7, i = 6 targets worker 0 again and
            // changes nothing.
            for (int i = 0; i < workerData.WorkerNum; i++)
            {
                if (i < 3)
                {
                    AddNewWorker(workerData);
                }
                else
                {
                    CheckWorkerCapacity(i);
                }
            }

            // Runs a canvas layout pass after the workers are instantiated and before the lock
            // view, guide icon and storage display are set up.
            Canvas.ForceUpdateCanvases();
            DisplayLockOrUnlockUi(isUnlock);
            _GoodsStoragePlace.ShowWorkerStorageData(CurFloorIndex);
            // Applies the current manager assignment once at startup, starting automatic working
            // if a manager is already assigned.
            OnWorkerManagerChanged(CurFloorIndex + 1, 0, 0);
            m_WorkingBtn.onClick.AddListener(WorkingBtnListener);
            // Worker 0 must exist here, so WorkerNum is expected to be at least 1.
            mWorkersList[0].OnFinishOnceWork += OnFirstFinishWork;
            Singleton<IdleXUserDataController>.Instance.OnWorkerUpgrade += OnLevelUp;
            Singleton<IdleXUserDataController>.Instance.OnWorkerManagerChanged += OnWorkerManagerChanged;
            // Only the first floor listens for the level-ten guide message; OnDestroy removes it
            // under the same condition.
            if (CurFloorIndex == 0)
            {
                Messenger.AddListener("IDLEX_GUIDE_KEY_WORKER_FIRST_LEVELUP_TO_TEN", OnFirstUplevelToTen);
            }
        }

        public void CheckBarrierStatu(bool canShowStatu=true)
        {
            int waitTime = Singleton<IdleXUserDataController>.Instance.GetUserData().WorkerDataModle.UnlockWaitTime;
            int barrierIndex = Singleton<IdleXUserDataController>.Instance.GetUserData().WorkerDataModle.UnlockBarrierCount;
            int workerNum = Singleton<IdleXUserDataController>.Instance.GetUserData().WorkerDataModle.WorkerDataList.Count;
            // A barrier floor has an index that is a multiple of five at or past
            // UnlockBarrierCount * 5, so with count 1 floors 5, 10 and later qualify. waitTime
            // above 0 means unlocking, 0 or -1 unlocked, below -1 locked.
            if (CurFloorIndex>= barrierIndex * 5 && CurFloorIndex%5 == 0 && canShowStatu)
            {
                if (waitTime>0)
                {
                    m_WorkerBarrierView.ShowUnlocking();
                }
                else if (waitTime >= -1)
                {
                    m_WorkerBarrierView.ShowUnlocked();
                }
                else
                {
                    m_WorkerBarrierView.ShowLock();
                }
            }
            else if (CurFloorIndex < workerNum + 1)
            {
                // Also reached when canShowStatu is false; for floors up to the unlocked count,
                // the barrier hides on floor 0 or once the level-ten guide is complete.
                if (CurFloorIndex < 1 || Singleton<IdleXUserDataController>.Instance.GetUserData().GuideDataModel.GetGuidState("IDLEX_GUIDE_KEY_FIRST_WORKER_LEVELUP_TO_TEN") == GuideState.Complete)
                {
                    m_WorkerBarrierView.gameObject.SetActive(false);
                }
            }
        }

        private void OnDestroy()
        {
            Singleton<IdleXUserDataController>.Instance.OnWorkerUpgrade -= OnLevelUp;
            Singleton<IdleXUserDataController>.Instance.OnWorkerManagerChanged -= OnWorkerManagerChanged;
            if (CurFloorIndex == 0)
            {
                Messenger.RemoveListener("IDLEX_GUIDE_KEY_WORKER_FIRST_LEVELUP_TO_TEN", OnFirstUplevelToTen);
            }
            if (mManagerData != null)
            {
                mManagerData.OnSkillEffectChange -= OnSkillEffectChange;
            }
        }

        private void DisplayLockOrUnlockUi(bool isUnlock)
        {
            _WorkerLockView.CurFloorIndex = CurFloorIndex;
            if (CurFloorIndex==0)
            {
                InitGuide();
            }
            if (isUnlock)
            {
                _WorkerLockView.gameObject.SetActive(false);
                m_WorkingUpgradeButton.gameObject.SetActive(true);
                m_WorkerBarrierView.gameObject.SetActive(false);
            }
            else
            {
                int workerNum = Singleton<IdleXUserDataController>.Instance.GetUserData().WorkerDataModle.WorkerDataList.Count;
                // Only the floor right after the last unlocked one can be bought: with 3 unlocked
                // floors, index 3 gets canBuy and index 4 does not.
                bool canBuy = workerNum == CurFloorIndex;
                _WorkerLockView.SetUnlockUi(canBuy);
                CheckBarrierStatu(canBuy);

                // Assigned rather than added, so each call replaces the earlier handler.
                _WorkerLockView.OnUnlockSuccess = () =>
                {
                    if (OnUnlockNewFloor != null)
                    {
                        OnUnlockNewFloor();
                    }
                    _WorkerLockView.gameObject.SetActive(false);
                    m_WorkingUpgradeButton.gameObject.SetActive(true);
                };
            }
        }

        private void Refresh()
        {
            // Re-reads this floor's level data so it reflects the latest upgrade or manager skill
            // effect.
            IdleXWorkerData curLevelData = Singleton<IdleXUserDataController>.Instance.GetUserData().WorkerDataModle.WorkerDataList[CurFloorIndex];
            m_ConveyorAnimation.Speed = curLevelData.GetTrackMovementSpeedRate(Singleton<IdleXUserDataController>.Instance.GetUserData().ManagerDataModel.AssignWorkerManagerDataList[CurFloorIndex]);
            if (mWorkersList.Count > 0)
            {
                foreach (IdleXWorker item in mWorkersList)
                {
                    item.RefreshData(curLevelData);
                }
            }
            // Starts at the current count so only missing workers are handled; Count is re-checked
            // each pass, so creation stops at three and later indexes go to CheckWorkerCapacity.
            for (int i = mWorkersList.Count; i < curLevelData.WorkerNum; i++)
            {
                if (mWorkersList.Count >= 3)
                {
                    CheckWorkerCapacity(i);
                }
                else
                {
                    IdleXWorker worker = AddNewWorker(curLevelData);
                    // With a manager assigned, the new worker is made automatic and a handler on
                    // worker 0's OnFinishOnceWork starts it with the same i * 0.3 s stagger as
                    // WorkersWorkingFlow.
                    if (mIsSetManager)
                    {
                        worker.IsAuto = true;
                        // Copies the loop variable so each handler keeps its own index.
                        int curIndex = i;
                        mWorkersList[0].OnFinishOnceWork += () =>
                        {
                            worker.SetWorkingValue();
                            StartCoroutine(CoroutineUtil.DelayAction(WORKERWORKDELAY * curIndex, () =>
                            {
                                worker.DoWorking();
                            }));
                            // The last added worker's handler resets the delegate to
                            // OnFirstFinishWork alone; handlers in the current call still run,
                            // since a delegate's invocation list is fixed when invoked. Growing
                            // from 1 to 3 workers starts workers 1 and 2 at 0.3 s and 0.6 s, and
                            // handler 2 resets.
                            if (curIndex == 2 || curIndex == curLevelData.WorkerNum - 1)
                            {
                                mWorkersList[0].OnFinishOnceWork = OnFirstFinishWork;
                            }
                        };
                    }
                }
            }
        }

        private void OnLevelUp(int floor, int lastLv, int curLv)
        {
            if (floor != CurFloorIndex + 1)
            {
                return;
            }
            Refresh();
            if (CurFloorIndex == 0)
            {
                // Threshold crossings rather than exact levels, so a jump from level 3 to 12
                // completes both the level-five and level-ten guides in one call.
                if (lastLv < 5 && curLv >= 5)
                {
                    Singleton<IdleXUserDataController>.Instance.GetUserData().GuideDataModel.SetGuidState("IDLEX_GUIDE_KEY_FIRST_WORKER_LEVELUP_TO_FIVE", GuideState.Complete);
                    Messenger.Broadcast("IDLEX_GUIDE_KEY_WORKER_FIRST_LEVELUP_TO_FIVE");
                }
                if (lastLv < 10 && curLv >= 10)
                {
                    Singleton<IdleXUserDataController>.Instance.GetUserData().GuideDataModel.SetGuidState("IDLEX_GUIDE_KEY_FIRST_WORKER_LEVELUP_TO_TEN", GuideState.Complete);
                    Messenger.Broadcast("IDLEX_GUIDE_KEY_WORKER_FIRST_LEVELUP_TO_TEN");
                }
            }
        }

        private IdleXWorker AddNewWorker(IdleXModel.IdleXWorkerData curLevelData)
        {
            GameObject newWorker = Instantiate(m_WorkerPrefabObj, m_WorkerInstantiationTra);
            IdleXWorker worker = newWorker.GetComponent<IdleXWorker>();
            worker.CurFloorIndex = CurFloorIndex;
            worker._DropOffPlace = _GoodsStoragePlace;
            worker._GoodsContainerTransform = m_GoodsContainerTransform;
            worker.RefreshData(curLevelData);
            // WorkerIndex is the worker's 0-based position in mWorkersList.
            worker.WorkerIndex = mWorkersList.Count;
            mWorkersList.Add(worker);
            return worker;
        }

        private void CheckWorkerCapacity(int workerIndex)
        {
            // Only raises a multiplier from 1 to 2; a second call for the same slot leaves it at
            // 2.
            if (mWorkersList[workerIndex % 3].CapacityMultiple == 1)
            {
                mWorkersList[workerIndex % 3].CapacityMultiple++;
            }
        }

        private void WorkingBtnListener()
        {
            HQSound.PlaySound("IdleXButtonSound");
            Singleton<EventLogger>.Instance.LogEvent("main_scene", "click", "produce", null);

            if (mWorkersList.Count > 0)
            {
                foreach (IdleXWorker worker in mWorkersList)
                {
                    // A tap is ignored while any worker is still working; with no workers nothing
                    // happens.
                    if (worker.IsWorking)
                    {
                        return;
                    }
                }
                WorkersWorkingFlow();

                if (m_GuideIcon)
                {
                    m_GuideIcon.gameObject.SetActive(false);
                }
            }
        }

        private void OnSkillEffectChange()
        {
            Refresh();
        }

        private void OnWorkerManagerChanged(int layer, int addIndex, int removeIndex)
        {
            if (layer - 1 != CurFloorIndex)
            {
                return;
            }
            // Each assignment event subscribes OnSkillEffectChange and restarts DoAutoWorking,
            // stopping any earlier run first.
            if (Singleton<IdleXUserDataController>.Instance.GetUserData().ManagerDataModel.AssignWorkerManagerDataList[CurFloorIndex] != null)
            {
                mManagerData = Singleton<IdleXUserDataController>.Instance.GetUserData().ManagerDataModel.AssignWorkerManagerDataList[CurFloorIndex];
                mManagerData.OnSkillEffectChange += OnSkillEffectChange;
                mIsSetManager = true;

                if (mAutoWorkingCoroutine != null)
                {
                    StopCoroutine(mAutoWorkingCoroutine);
                }
                mAutoWorkingCoroutine = StartCoroutine(DoAutoWorking());
            }
            else
            {
                // Clearing the flag also makes a running DoAutoWorking exit at its next wait.
                mIsSetManager = false;
                foreach (IdleXWorker item in mWorkersList)
                {
                    item.IsAuto = false;
                }
            }
        }

        private void SetCurrentInfo()
        {
            // Six backgrounds repeat: floor index 8 gives bg index 2, loading ix_worker_bg_02 and
            // prefab Worker2; a missing prefab falls back to Worker0.
            int bgIndex = CurFloorIndex % 6;
            m_BackgroundImg.sprite = Resources.Load<Sprite>("Sprites/GameBG/Map001/ix_worker_bg_0"+ bgIndex);
            m_WorkerPrefabObj = AssetUtils.GetGame("Worker"+ bgIndex, "GameView/Worker");
            if (m_WorkerPrefabObj == null)
            {
                m_WorkerPrefabObj = AssetUtils.GetGame("Worker" + 0, "GameView/Worker");
            }
        }

        private void InitGuide()
        {
            switch (Singleton<IdleXUserDataController>.Instance.GetUserData().GuideDataModel.GetGuidState("IDLEX_GUIDE_KEY_FIRST_CLICK_WORKER"))
            {
                // NotStart is moved to Guiding and falls through to create the guide icon; any
                // other state leaves m_GuideIcon null.
                case GuideState.NotStart:
                    Singleton<IdleXUserDataController>.Instance.GetUserData().GuideDataModel.SetGuidState("IDLEX_GUIDE_KEY_FIRST_CLICK_WORKER", GuideState.Guiding);
                    goto case GuideState.Guiding;
                case GuideState.Guiding:
                    m_GuideIcon = Instantiate(AssetUtils.GetPrefabView("GuideView/IdleXGuideIcon")).GetComponent<IdleXGuideIcon>();
                    m_GuideIcon.Init("IDLEX_GUIDE_KEY_FIRST_CLICK_WORKER", m_GuideContainerTra, false, Vector3.zero);
                    break;
                default:
                    break;
            }
        }

        private void OnFirstFinishWork()
        {
            if (m_GuideIcon)
            {
                m_GuideIcon.SetComplete();
                Messenger.Broadcast("IDLEX_GUIDE_KEY_WORKER_FIRST_FINISH");
                // Cleared so the guide completes and broadcasts only once.
                m_GuideIcon = null;
            }
        }

        private void OnFirstUplevelToTen()
        {
            if (OnUnlockNewFloor != null)
            {
                OnUnlockNewFloor();
            }
        }

        private IEnumerator DoAutoWorking()
        {
            // Waits frame by frame until every worker finishes its current cycle, exiting if the
            // manager is removed meanwhile, before switching all workers to automatic.
            foreach (IdleXWorker worker in mWorkersList)
            {
                while (worker.IsWorking)
                {
                    if (!mIsSetManager)
                    {
                        yield break;
                    }
                    yield return null;
                }
            }
            if (mIsSetManager)
            {
                foreach (IdleXWorker worker in mWorkersList)
                {
                    worker.IsAuto = true;
                }
                WorkersWorkingFlow();
            }
        }

        private void WorkersWorkingFlow()
        {
            for (int i = 0; i < mWorkersList.Count; i++)
            {
                IdleXWorker curWorker = mWorkersList[i];
                curWorker.SetWorkingValue();
                // SetWorkingValue runs for every worker at once; with two or more workers, worker
                // i then starts after i * 0.3 s (0, 0.3, 0.6), and a single worker starts
                // immediately.
                if (mWorkersList.Count > 2)
                {
                    float timer = WORKERWORKDELAY * i;
                    StartCoroutine(CoroutineUtil.DelayAction(timer, () =>
                    {
                        curWorker.DoWorking();
                    }));
                }
                else if (mWorkersList.Count == 2)
                {
                    float timer = WORKERWORKDELAY * i;
                    StartCoroutine(CoroutineUtil.DelayAction(timer, () =>
                    {
                        curWorker.DoWorking();
                    }));
                }
                else
                {
                    curWorker.DoWorking();
                }
            }
        }

    }
}
