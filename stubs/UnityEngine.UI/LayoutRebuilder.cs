// Stand-in for UnityEngine.UI.LayoutRebuilder (Unity's layout pass).
namespace UnityEngine.UI
{
    /// <summary>Runs the layout pass; there is no layout here, so it does nothing.</summary>
    public class LayoutRebuilder
    {
        /// <summary>Rebuilds the layout under the given rect at once (a no-op here).</summary>
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot)
        {
        }
    }
}
