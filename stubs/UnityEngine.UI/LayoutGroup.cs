// Stand-in for UnityEngine.UI.LayoutGroup and its horizontal/vertical subclasses (Unity's auto layout).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>Base of the layout groups; only the padding is kept, nothing is laid out.</summary>
    public abstract class LayoutGroup : UIBehaviour
    {
        [SerializeField] private RectOffset m_Padding = new RectOffset();

        /// <summary>Space around the children.</summary>
        public RectOffset padding
        {
            get { return m_Padding; }
            set { m_Padding = value; }
        }
    }

    /// <summary>Base of the horizontal and vertical layout groups.</summary>
    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        [SerializeField] private float m_Spacing;

        /// <summary>Space between the children.</summary>
        public float spacing
        {
            get { return m_Spacing; }
            set { m_Spacing = value; }
        }
    }

    /// <summary>Lays its children out in a row (kept as settings only).</summary>
    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
    }
}
