// Stand-in for TMPro.TextMeshProUGUI (TextMesh Pro's UI text component).
namespace TMPro
{
    /// <summary>A UI text component.</summary>
    public class TextMeshProUGUI : TMP_Text
    {
    }
}
