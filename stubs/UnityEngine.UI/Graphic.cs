// Stand-in for UnityEngine.UI.Graphic (base of Unity's drawable UI components).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>A drawable UI element with a tint colour. Nothing is drawn; the colour is kept.</summary>
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] private Color m_Color = Color.white;

        /// <summary>The tint colour.</summary>
        public virtual Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }
    }
}
