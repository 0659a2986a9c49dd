// Stand-in for Spine.Skeleton (spine-csharp runtime): the posed bones and slots.
namespace Spine
{
    /// <summary>A skeleton; there are no bones here, so posing does nothing.</summary>
    public class Skeleton
    {
        /// <summary>Resets bones and slots to the setup pose (a no-op here).</summary>
        public void SetToSetupPose()
        {
        }
    }
}
