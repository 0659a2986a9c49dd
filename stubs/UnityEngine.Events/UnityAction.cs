// Stand-in for UnityEngine.Events.UnityAction (Unity's UI event delegates).
namespace UnityEngine.Events
{
    /// <summary>A listener with no argument.</summary>
    public delegate void UnityAction();

    /// <summary>A listener with one argument.</summary>
    public delegate void UnityAction<T0>(T0 arg0);
}
