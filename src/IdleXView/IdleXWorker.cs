/*
 * Runs a floor worker's production loop. RefreshData derives move time, load rate, capacity and
 * skill-based animation speeds after a delay staggered by index. SetWorkingValue takes a snapshot
 * of the timings for one cycle. CurrentWorkflow spawns goods, plays the loading animation for the
 * load time, hands the goods off, then waits the move time before calling back. DetermineIsAuto is
 * that callback: it always notifies OnFinishOnceWork and starts another cycle when IsAuto is set.
 * The carried amount is added to the drop-off storage only when the goods reach the target.
 */
using DG.Tweening;
using GameUtil;
using IdleXGameData;
using IdleXModel;
using Spine.Unity;
using UnityEngine;

namespace IdleXView
{
    public class IdleXWorker : IdleXBaseProducer
    {
        private static readonly Vector2 WORKER_GOODS_MOVE_TARGET_POS = new Vector2(-531, -120);
        private static readonly Vector3 GOODS_POSTION_OFFSET = new Vector3(-52, -120, 0f);

        public IdleXGoodsStoragePlace _DropOffPlace;
        public GameObject _GoodsPrefabObj;
        public Transform _GoodsContainerTransform;

        public System.Action OnFinishOnceWork;

        [HideInInspector]
        public int WorkerIndex;
        public int CurFloorIndex;
        [HideInInspector]
        public int CapacityMultiple = 1;
        
        public string IdleAnim;
        public string WorkingAnim;
        private SkeletonGraphic mSkeletonGraphic;

        private float mWorkAnimRate;
        private float mIdleAnimRate;

        private float mCurMoveTime;
        private double mCurLoadTime;
        
        private void Awake()
        {
            mSkeletonGraphic = GetComponentInChildren<SkeletonGraphic>();
        }

        public void RefreshData(IdleXWorkerData curWorkerData)
        {
            // WorkerIndex 2 waits 0.6 s; until then, the fields keep their previous values.
            StartCoroutine(CoroutineUtil.DelayAction(0.3f * WorkerIndex, () =>
            {
                IdleXManagerData assignWorkerManagerData = Singleton<IdleXUserDataController>.Instance.GetUserData()
                                                                                        .ManagerDataModel
                                                                                        .AssignWorkerManagerDataList[
                                                                                            CurFloorIndex];
                MoveTime = 4.6666665f / curWorkerData.GetTrackMovementSpeedRate(assignWorkerManagerData);
                LoadAmountPerSecond = curWorkerData.GetCreateSpeed(assignWorkerManagerData);
                Capacity = curWorkerData.GetItemCapacity();
                // Only an active skill with effect id 8 (work animation) or 9 (idle animation)
                // replaces the matching rate with SkillValueX; otherwise the rate is 1.
                mWorkAnimRate = assignWorkerManagerData != null && assignWorkerManagerData.isSkillOn && assignWorkerManagerData.SkillEffectId == 8 ? assignWorkerManagerData.SkillValueX : 1f;
                mIdleAnimRate = assignWorkerManagerData != null && assignWorkerManagerData.isSkillOn && assignWorkerManagerData.SkillEffectId == 9 ? assignWorkerManagerData.SkillValueX : 1f;
            }));
        }

        public void SetWorkingValue()
        {
            mCurMoveTime = MoveTime;
            // For example, Capacity 100 at 20 per second gives a 5 s load.
            mCurLoadTime = Capacity / LoadAmountPerSecond;
        }

        protected override void DetermineIsAuto()
        {
            OnFinishOnceWork?.Invoke();

            if (IsAuto)
            {
                SetWorkingValue();
                CurrentWorkflow(DetermineIsAuto);
            }
        }

        protected override void CurrentWorkflow(System.Action afterFinished)
        {
            IsWorking = true;
            mSkeletonGraphic.AnimationState.SetAnimation(0, WorkingAnim, true).timeScale = mWorkAnimRate;
            // The amount is fixed when the cycle starts, so a later change to CapacityMultiple
            // does not affect goods that are already loading.
            double realCapacity = Capacity * CapacityMultiple;
            IdleXBaseGoods goods = Instantiate(_GoodsPrefabObj, _GoodsContainerTransform).GetComponent<IdleXBaseGoods>();
            goods.Init(CurFloorIndex, mWorkAnimRate);
            goods.transform.localPosition = transform.localPosition + GOODS_POSTION_OFFSET;
            AnimateLoadingOrUnloading(mCurLoadTime, () =>
            {
                mSkeletonGraphic.AnimationState.SetAnimation(0, IdleAnim, true).timeScale = mIdleAnimRate;
                CurrentAmountCarried = realCapacity;
                CarryGoods(goods);
                
                // IsWorking stays true for mCurMoveTime after loading ends, and the wait runs on
                // fixed updates.
                DOTween.Sequence().AppendInterval(mCurMoveTime).AppendCallback(() =>
                {
                    IsWorking = false;
                    afterFinished?.Invoke();
                }).SetAutoKill().SetUpdate(UpdateType.Fixed);
            }, 0f, () =>
            {
                // Keeps the goods pinned to the worker at the same offset, in case the worker
                // moves during loading.
                goods.transform.localPosition = transform.localPosition + GOODS_POSTION_OFFSET;
            });
        }
        
        private void CarryGoods(IdleXBaseGoods goods)
        {
            float moveGoodsTime = CalculateGoodsMoveTime();
            // The throw takes a third of the move time and the slide uses the rest, adjusted for
            // distance.
            goods.ThrowGoods(mCurMoveTime / 3, () =>
            {
                goods.MoveGoods(moveGoodsTime, WORKER_GOODS_MOVE_TARGET_POS, () =>
                {
                    _DropOffPlace.AddStorageAmount(CurrentAmountCarried);
                    _DropOffPlace.SaveWorkerStorageData(CurFloorIndex);
                    Destroy(goods.gameObject);
                });
            });
        }

        private float CalculateGoodsMoveTime()
        {
            // The speed covers the 479-unit gap (-52 to -531) in two-thirds of the move time, so a
            // worker at x = 0 finishes in exactly mCurMoveTime. For example, with T = 1.5 the
            // speed is 479 per second, and a worker at x = 100 needs 579 / 479 ≈ 1.21 s.
            float curSpeed = (GOODS_POSTION_OFFSET.x - WORKER_GOODS_MOVE_TARGET_POS.x) / (mCurMoveTime * 2 / 3);
            float curDistance = transform.localPosition.x + GOODS_POSTION_OFFSET.x - WORKER_GOODS_MOVE_TARGET_POS.x;
            return curDistance / curSpeed;
        }
    }
}
