// Stand-in for the pointer handler interfaces of UnityEngine.EventSystems (Unity's event system).
namespace UnityEngine.EventSystems
{
    /// <summary>Base of every event-system handler interface.</summary>
    public interface IEventSystemHandler
    {
    }

    /// <summary>Receives the pointer-enter event.</summary>
    public interface IPointerEnterHandler : IEventSystemHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    /// <summary>Receives the pointer-exit event.</summary>
    public interface IPointerExitHandler : IEventSystemHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }

    /// <summary>Receives the pointer-down event.</summary>
    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    /// <summary>Receives the pointer-up event.</summary>
    public interface IPointerUpHandler : IEventSystemHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    /// <summary>Receives the click event (down and up on the same object).</summary>
    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }
}
