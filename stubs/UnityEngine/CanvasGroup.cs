// Stand-in for UnityEngine.CanvasGroup (Unity is not here).
namespace UnityEngine
{
    /// <summary>Group alpha for a UI subtree (kept, not drawn).</summary>
    public sealed class CanvasGroup : Behaviour
    {
        [SerializeField] private float m_Alpha = 1f;

        /// <summary>The group's alpha.</summary>
        public float alpha { get { return m_Alpha; } set { m_Alpha = value; } }
    }
}
