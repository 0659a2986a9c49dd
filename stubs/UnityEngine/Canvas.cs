// Stand-in for UnityEngine.Canvas (Unity is not here).
namespace UnityEngine
{
    /// <summary>A UI layer root; nothing is drawn, the values are kept.</summary>
    public sealed class Canvas : Behaviour
    {
        [SerializeField] private int m_SortingOrder;
        [SerializeField] private float m_PlaneDistance = 100f;

        /// <summary>Draw order among canvases.</summary>
        public int sortingOrder { get { return m_SortingOrder; } set { m_SortingOrder = value; } }
        /// <summary>Distance from the camera.</summary>
        public float planeDistance { get { return m_PlaneDistance; } set { m_PlaneDistance = value; } }

        /// <summary>No layout pass here: nothing to do.</summary>
        public static void ForceUpdateCanvases()
        {
        }
    }
}
