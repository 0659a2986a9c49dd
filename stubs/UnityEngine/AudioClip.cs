// Stand-in for UnityEngine.AudioClip (Unity is not here).
namespace UnityEngine
{
    /// <summary>Sound is not here: a clip is a blank placeholder with a name.</summary>
    public sealed class AudioClip : Object
    {
    }
}
