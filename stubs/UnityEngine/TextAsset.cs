// Stand-in for UnityEngine.TextAsset (Unity is not here).
namespace UnityEngine
{
    /// <summary>A text file loaded from Resources.</summary>
    public class TextAsset : Object
    {
        private readonly string mText;

        /// <summary>Empty text.</summary>
        public TextAsset() : this(string.Empty)
        {
        }

        /// <summary>With that text.</summary>
        public TextAsset(string text)
        {
            mText = text ?? string.Empty;
        }

        /// <summary>The file's text.</summary>
        public string text
        {
            get { return mText; }
        }

        /// <summary>The text.</summary>
        public override string ToString()
        {
            return mText;
        }
    }
}
