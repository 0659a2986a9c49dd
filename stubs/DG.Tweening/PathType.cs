// Stand-in for DG.Tweening.PathType (DOTween's path kinds; only Linear is used).
namespace DG.Tweening
{
    /// <summary>How a path joins its waypoints.</summary>
    public enum PathType
    {
        /// <summary>Straight segments.</summary>
        Linear
    }
}
