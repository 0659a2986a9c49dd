// Stand-in for UnityEngine.KeyCode (Unity is not here).
namespace UnityEngine
{
    /// <summary>Key codes (Unity's values; the Escape key is Android's back button).</summary>
    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Return = 13,
        Escape = 27,
        Space = 32
    }
}
