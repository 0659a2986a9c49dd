// Stand-in for UnityEngine.UI.Image (Unity's sprite UI component).
namespace UnityEngine.UI
{
    /// <summary>Shows a sprite. The sprite and fill amount are kept; nothing is drawn.</summary>
    public class Image : Graphic
    {
        [SerializeField] private Sprite m_Sprite;
        [SerializeField] private float m_FillAmount = 1f;

        /// <summary>The sprite shown.</summary>
        public Sprite sprite
        {
            get { return m_Sprite; }
            set { m_Sprite = value; }
        }

        /// <summary>How much of a filled image shows, clamped to 0..1.</summary>
        public float fillAmount
        {
            get { return m_FillAmount; }
            set { m_FillAmount = Mathf.Clamp01(value); }
        }

        /// <summary>Sizes the rect to the sprite's pixel size. The placeholder sprites have no size, so this does nothing.</summary>
        public virtual void SetNativeSize()
        {
        }
    }
}
