// Stand-in for DG.Tweening.TweenCallback (DOTween's callback delegate).
namespace DG.Tweening
{
    /// <summary>A tween callback (OnComplete, OnUpdate, AppendCallback).</summary>
    public delegate void TweenCallback();
}
