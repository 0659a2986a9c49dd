/*
 * Drives an elevator that gathers goods from per-floor storage places and delivers them to a
 * drop-off place. The base class starts each trip through CurrentWorkflow. GoToDown visits floors
 * from index 0 downward, loading from each, until the load reaches Capacity or the last floor.
 * GoToTop then returns to the top, unloads, saves and resets for the next trip.
 * CurrentAmountCarried and CurrentFloorIndex carry a trip's state between these steps, and
 * RefreshData supplies the speeds and capacity they use.
 */
using IdleXGameData;
using IdleXModel;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace IdleXView
{
    public class IdleXElevator : IdleXBaseProducer
    {
        public IdleXGoodsStoragePlace _DropOffPlace;

        [SerializeField] private TextMeshProUGUI m_CurrentAmountText;

        [SerializeField] private UnityEngine.UI.Image[] mImgPoints;
        [SerializeField] private UnityEngine.UI.Image mImgLoad;

        public List<IdleXGoodsStoragePlace> _PickUpPlaceList = new List<IdleXGoodsStoragePlace>();

        [SerializeField]
        private float mFirstFloorPosY;

        [SerializeField]
        private float mWorkerViewHeight;

        private float[] mEachFloorPosY;

        public string IdleAnim;
        public string WorkAnim;

        private Spine.Unity.SkeletonGraphic mSkeletonGraphic;

        /// <summary>
        /// -1 between trips, so GoToDown's increment starts each trip at floor 0.
        /// </summary>
        public int CurrentFloorIndex = -1;

        /// <summary>
        /// Last values drawn; -1 makes the first UpdateLoadPoint call always draw.
        /// </summary>
        private int m_LastPointIndex = -1;
        private int m_LastLoadLevel = -1;
        /// <summary>
        /// Top stop; its X matches the X of every floor stop.
        /// </summary>
        static readonly Vector3 ELEBATOR_TOP_POSTION = new Vector3(-408, 5853, 0);
        private float mIdleAnimRate;
        private float mWorkAnimRate;

        public System.Action OnFinishOnceWork;//电梯完成工作后所做的事情

        private void Awake()
        {
            mSkeletonGraphic = GetComponentInChildren<Spine.Unity.SkeletonGraphic>();
            // Thirty floor stops, each mWorkerViewHeight below the last: first at 100 with height
            // 300 gives 100, -200, -500 and so on.
            mEachFloorPosY = new float[30];
            mEachFloorPosY[0] = mFirstFloorPosY;
            for (int i = 1; i < mEachFloorPosY.Length; i++)
            {
                mEachFloorPosY[i] = mEachFloorPosY[i - 1] - mWorkerViewHeight;
            }
            UpdateLoadPoint(0, 0);
        }

        public void RefreshData(IdleXElevatorData curElevatorData)
        {
            IdleXManagerData managerData = Singleton<IdleXUserDataController>.Instance.GetUserData().ManagerDataModel.AssignElevatorManagerData;
            // Per-floor travel time is the inverse of the speed rate: rate 2 gives 0.5 s.
            MoveTime = 1f / (float)curElevatorData.GetMovementSpeedRate(managerData);
            LoadAmountPerSecond = curElevatorData.GetLoadingSpeed(managerData);
            Capacity = curElevatorData.GetLoadMax(managerData);

            // With skill effect 13 active, its X value becomes the work animation speed; with
            // effect 11 it becomes the idle animation speed. Otherwise both speeds are 1.
            if (managerData != null && managerData.isSkillOn && managerData.SkillEffectId == 13)
            {
                mWorkAnimRate = managerData.SkillValueX;
            }
            else
            {
                mWorkAnimRate = 1f;
            }
            if (managerData != null && managerData.isSkillOn && managerData.SkillEffectId == 11)
            {
                mIdleAnimRate = managerData.SkillValueX;
            }
            else
            {
                mIdleAnimRate = 1f;
            }
        }

        protected override void CurrentWorkflow(System.Action afterFinished)
        {
            GoToDown(afterFinished);
        }

        protected override void DetermineIsAuto()
        {
            {
                // OnFinishOnceWork runs before the base auto check.
                if (OnFinishOnceWork != null)
                    OnFinishOnceWork();
            }
            base.DetermineIsAuto();
        }

        private void UpdateLoadPoint(int pointIndex, int loadLevel)
        {
            // Both values are clamped to the number of point images. The first pointIndex points
            // turn red and the rest green, and loadLevel picks the load image, which is hidden at
            // 0. Sprites are reloaded only when a value changes.
            pointIndex = Mathf.Clamp(pointIndex, 0, mImgPoints.Length);
            loadLevel = Mathf.Clamp(loadLevel, 0, mImgPoints.Length);
            if (m_LastPointIndex != pointIndex)
            {
                m_LastPointIndex = pointIndex;
                for (int i = 0; i < pointIndex; i++)
                {
                    mImgPoints[i].sprite = GameUtil.SpriteLoadHelper.LoadSprite("GameView", "ix_elevator_point_red");
                }
                for (int i = pointIndex; i < mImgPoints.Length; i++)
                {
                    mImgPoints[i].sprite = GameUtil.SpriteLoadHelper.LoadSprite("GameView", "ix_elevator_point_green");
                }
            }
            if (m_LastLoadLevel != loadLevel)
            {
                m_LastLoadLevel = loadLevel;
                if (loadLevel > 0)
                {
                    mImgLoad.gameObject.SetActive(true);
                    mImgLoad.sprite = GameUtil.SpriteLoadHelper.LoadSprite("GameView", "ix_elevator_load_" + loadLevel);
                }
                else
                {
                    mImgLoad.gameObject.SetActive(false);
                }
            }
        }

        void GoToDown(System.Action afterFinished)
        {
            IsWorking = true;
            // With no floors the trip ends at once, and afterFinished is never called.
            if (_PickUpPlaceList.Count <= 0)
            {
                IsWorking = false;
                return;
            }
            CurrentFloorIndex++;
            IdleXGoodsStoragePlace pickUpPlace = _PickUpPlaceList[CurrentFloorIndex];
            Vector3 targetPoint = new Vector3(-408, mEachFloorPosY[CurrentFloorIndex], 0);

            Move(targetPoint, MoveTime, () =>
            {
                double amount = pickUpPlace.PickUpHowMuchGoods(this.gameObject);
                double lastAmountCarried = CurrentAmountCarried;
                mSkeletonGraphic.AnimationState.SetAnimation(0, WorkAnim, true).timeScale = mWorkAnimRate;
                // Loading takes amount / LoadAmountPerSecond seconds: 50 goods at 10 per second
                // takes 5 s. The last callback passed redraws the points mid-load, reading the
                // progress bar's X scale as the fraction loaded.
                AnimateLoadingOrUnloading(amount / LoadAmountPerSecond, () =>
                {
                    mSkeletonGraphic.AnimationState.SetAnimation(0, IdleAnim, true).timeScale = mIdleAnimRate;
                    this.CurrentAmountCarried += amount;
                    // Fullness in quarter steps: 60 of 100 gives 60 / 25 = 2 red points and load
                    // image 3.
                    int pointIndex = (int)(CurrentAmountCarried / Capacity * 100) / 25;
                    UpdateLoadPoint(pointIndex, pointIndex + 1);
                    m_CurrentAmountText.text = GameUtil.NumberUnit.MinifyFormat(CurrentAmountCarried);
                    pickUpPlace.ReduceStorageAmount(amount);

                    // Copied because GoToTop resets CurrentFloorIndex to -1 before its callback
                    // runs, and the save needs the floor just loaded.
                    int floorIndex = CurrentFloorIndex;
                    // Heads to the top when full or after the last floor; otherwise it visits the
                    // next floor with the same afterFinished.
                    if (CurrentAmountCarried >= Capacity || CurrentFloorIndex == _PickUpPlaceList.Count - 1)
                    {
                        GoToTop(() =>
                        {
                            //留存拿取后的仓库数据
                            pickUpPlace.SaveWorkerStorageData(floorIndex);

                            afterFinished();
                        });
                    }
                    else
                    {
                        GoToDown(afterFinished);
                    }
                }, 0f, () =>
                {
                    int pointIndex = (int)((lastAmountCarried + m_progressTra.localScale.x * amount) / Capacity * 100) / 25;
                    UpdateLoadPoint(pointIndex, pointIndex + 1);
                });
            });
        }


        void GoToTop(System.Action afterFinished)
        {
            // Travel time grows with depth: MoveTime 0.5 from floor index 2 gives 0.5 * 3 = 1.5 s.
            // Unloading takes CurrentAmountCarried / LoadAmountPerSecond seconds.
            Move(ELEBATOR_TOP_POSTION, MoveTime * (CurrentFloorIndex + 1), () =>
            {
                mSkeletonGraphic.AnimationState.SetAnimation(0, WorkAnim, true).timeScale = mWorkAnimRate;
                AnimateLoadingOrUnloading(CurrentAmountCarried / LoadAmountPerSecond, () =>
                {
                    mSkeletonGraphic.AnimationState.SetAnimation(0, IdleAnim, true).timeScale = mIdleAnimRate;
                    _DropOffPlace.AddStorageAmount(CurrentAmountCarried);

                    //留存扔货栈放东西进去的数据
                    _DropOffPlace.SaveElevatorStorageData();

                    // Load, display, IsWorking and floor index are reset before afterFinished, so
                    // the elevator is ready for the next trip.
                    this.CurrentAmountCarried = 0;
                    UpdateLoadPoint(0, 0);
                    m_CurrentAmountText.text = GameUtil.NumberUnit.MinifyFormat(CurrentAmountCarried);
                    IsWorking = false;
                    CurrentFloorIndex = -1;
                    if (afterFinished != null)
                        afterFinished();

                });
            });

        }

    }
}
