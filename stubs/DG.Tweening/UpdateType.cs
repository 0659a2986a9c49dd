// Stand-in for DG.Tweening.UpdateType (DOTween's update loops: frame or fixed step).
namespace DG.Tweening
{
    /// <summary>Which loop advances a tween.</summary>
    public enum UpdateType
    {
        /// <summary>Once a frame, after the Updates.</summary>
        Normal,
        /// <summary>Once a fixed step, after the FixedUpdates.</summary>
        Fixed
    }
}
