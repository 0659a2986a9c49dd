// Stand-in for UnityEngine.KeyCode (Unity is not here).
namespace UnityEngine
{
    /// <summary>Key codes (Unity's values; the Escape key is Android's back button).</summary>
    public enum KeyCode
    {
        Escape = 27
    }
}
