/*
 * Shows one goods item that a worker produces as a Spine graphic, packs it into a box and slides
 * it to a drop-off point. Init applies the floor's goods image and the looping "goods" animation,
 * and sets the throw-time values that ThrowGoods later scales by, so Init must run first.
 * ThrowGoods switches to the one-shot "box" animation and box image, then calls back after
 * moveTime. MoveGoods tweens the object linearly to a local position and then calls back.
 */
using System.Collections.Generic;
using DG.Tweening;
using GameUtil;
using IdleXGameData;
using Spine.Unity;
using UnityEngine;

namespace IdleXView
{
    public class IdleXBaseGoods : MonoBehaviour
    {
        /// <summary>
        /// Static, so every goods instance shares one value and each Init overwrites it, based on
        /// whichever worker data was current at that call.
        /// </summary>
        private static float BOXING_ANIM_RATE;

        private int mCurFloorIndex;
        
        private AtlasRegionAttacher m_AtlasRegionAttacher;
        private SkeletonGraphic m_SkeletonGraphic;
        
        private float mNormalThrowTime;

        private void Awake()
        {
            m_AtlasRegionAttacher = GetComponent<AtlasRegionAttacher>();
            m_SkeletonGraphic = GetComponent<SkeletonGraphic>();
        }

        public void Init(int curFloorIndex, float workAnimRate)
        {
            mCurFloorIndex = curFloorIndex;
            
            // The graphic starts fully transparent and turns white one frame later, which hides it
            // during the frame in which its animation and slot image are first applied.
            m_SkeletonGraphic.color = new Color(1f, 1f, 1f, 0f);
            StartCoroutine(CoroutineUtil.DelayFrameAction(1, () => m_SkeletonGraphic.color = Color.white));
            m_SkeletonGraphic.AnimationState.SetAnimation(0, "goods", true).timeScale = workAnimRate;
            m_AtlasRegionAttacher.SetSlot(new List<AtlasRegionAttacher.SlotRegionPair>
            {
                new AtlasRegionAttacher.SlotRegionPair("ix_woker_goods_00", Singleton<IdleXGoodsManager>.Instance.GetGoodsImgName(curFloorIndex))
            });

            // Read from the first entry of WorkerDataList, not from this floor's worker; for
            // example, a speed rate of 1 gives 4.6666665 / 1 / 3 ≈ 1.556.
            mNormalThrowTime = 4.6666665f / Singleton<IdleXUserDataController>.Instance.GetUserData().WorkerDataModle.WorkerDataList[0].TrackMovementSpeedRate / 3;
            BOXING_ANIM_RATE = 0.67815006f / mNormalThrowTime;
        }

        public void ThrowGoods(float moveTime, System.Action afterFinished)
        {
            m_SkeletonGraphic.Skeleton.SetToSetupPose();
            m_SkeletonGraphic.AnimationState.ClearTrack(0);
            // This multiplies out to 0.67815006 / moveTime when BOXING_ANIM_RATE came from this
            // instance's own Init, so moveTime 0.5 gives about 1.356; another instance's Init can
            // change the shared static in between.
            m_SkeletonGraphic.AnimationState.SetAnimation(0, "box", false).timeScale =
                mNormalThrowTime / moveTime * BOXING_ANIM_RATE;
            m_AtlasRegionAttacher.SetSlot(new List<AtlasRegionAttacher.SlotRegionPair>
            {
                new AtlasRegionAttacher.SlotRegionPair("ix_woker_goods_box_00", Singleton<IdleXGoodsManager>.Instance.GetGoodsBoxImgName(mCurFloorIndex))
            });
            
            // The callback runs on a coroutine of this component, so it does not fire if the
            // object is destroyed or deactivated before moveTime has passed.
            StartCoroutine(CoroutineUtil.DelayAction(moveTime, () =>
            {
                afterFinished?.Invoke();
            }));
        }

        public void MoveGoods(float moveTime, Vector2 localPos, System.Action afterFinished)
        {
            DOTween.Sequence().Append(transform.DOLocalMove(localPos, moveTime).SetEase(Ease.Linear)).AppendCallback(() =>
            {
                afterFinished?.Invoke();
            }).SetAutoKill();
        }
    }
}
