// Stand-in for DG.Tweening.TweenExtensions (DOTween's tween controls).
namespace DG.Tweening
{
    /// <summary>Controls on a running tween.</summary>
    public static class TweenExtensions
    {
        /// <summary>
        /// Kills the tween: no further callbacks. With complete, it first jumps to its end and
        /// calls OnComplete. A tween nested in a sequence is not killed on its own. A null tween
        /// is let be, as DOTween only logs it.
        /// </summary>
        public static void Kill(this Tween t, bool complete = false)
        {
            t?.DoKill(complete);
        }
    }
}
