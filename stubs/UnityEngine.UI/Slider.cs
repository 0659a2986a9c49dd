// Stand-in for UnityEngine.UI.Slider (Unity's slider control).
namespace UnityEngine.UI
{
    /// <summary>A slider over 0..1; only its value is kept.</summary>
    public class Slider : Selectable
    {
        [SerializeField] private float m_Value;

        /// <summary>The slider value, clamped to 0..1 (the default range).</summary>
        public virtual float value
        {
            get { return m_Value; }
            set { m_Value = Mathf.Clamp01(value); }
        }
    }
}
