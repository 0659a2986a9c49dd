// Stand-in for Spine.Unity.SkeletonGraphic (spine-unity's UI skeleton renderer).
using UnityEngine.UI;

namespace Spine.Unity
{
    /// <summary>A Spine skeleton drawn in the UI. Animations set on it are recorded, not played.</summary>
    public class SkeletonGraphic : Graphic
    {
        private AnimationState mAnimationState;
        private Skeleton mSkeleton;

        /// <summary>The animation state of this instance.</summary>
        public AnimationState AnimationState
        {
            get { return mAnimationState ?? (mAnimationState = new AnimationState()); }
        }

        /// <summary>The skeleton of this instance.</summary>
        public Skeleton Skeleton
        {
            get { return mSkeleton ?? (mSkeleton = new Skeleton()); }
        }
    }
}
