// Stand-in for DG.Tweening.Ease (DOTween's easing types; the ones the game uses and the default).
namespace DG.Tweening
{
    /// <summary>Easing curve of a tween. Unset means the default, OutQuad.</summary>
    public enum Ease
    {
        Unset,
        Linear,
        OutQuad,
        InCubic,
        OutCubic,
        InOutCubic,
        InQuart,
        OutQuart
    }
}
