// Stand-in for UnityEngine.UI.RawImage (Unity's texture UI component).
namespace UnityEngine.UI
{
    /// <summary>Shows a texture; only its UV rectangle is kept.</summary>
    public class RawImage : Graphic
    {
        [SerializeField] private Rect m_UVRect = new Rect(0f, 0f, 1f, 1f);

        /// <summary>The part of the texture shown, in UV coordinates.</summary>
        public Rect uvRect
        {
            get { return m_UVRect; }
            set { m_UVRect = value; }
        }
    }
}
