// Stand-in for TMPro.TMP_Text (TextMesh Pro's text base class).
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    /// <summary>A text graphic; the text is kept as given (rich-text tags are not parsed).</summary>
    public abstract class TMP_Text : Graphic
    {
        [SerializeField] protected string m_text = "";

        /// <summary>The text shown.</summary>
        public virtual string text
        {
            get { return m_text; }
            set { m_text = value; }
        }
    }
}
