// Stand-in for UnityEngine.Sprite (Unity is not here).
namespace UnityEngine
{
    /// <summary>Art is not here: a sprite is a blank placeholder with a name.</summary>
    public sealed class Sprite : Object
    {
    }
}
