// Stand-in for UnityEngine.EventSystems.PointerEventData (Unity's pointer event payload).
namespace UnityEngine.EventSystems
{
    /// <summary>The data sent with a pointer event. The text screen sends a blank one per tap.</summary>
    public class PointerEventData
    {
    }
}
