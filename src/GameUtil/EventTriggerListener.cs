using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Relays the pointer events of its object to delegate fields. IsLongClick is true from pointer
/// down until the onUp handlers have run, or until the pointer leaves.
/// </summary>
public class EventTriggerListener : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler,
    IPointerEnterHandler, IPointerExitHandler
{
    public delegate void VoidDelegate(GameObject go);

    public VoidDelegate onClick;
    public VoidDelegate onDown;
    public VoidDelegate onUp;
    public VoidDelegate onEnter;

    public bool IsLongClick { get; private set; }

    /// <summary>
    /// The listener on go, added when it has none.
    /// </summary>
    public static EventTriggerListener Get(GameObject go)
    {
        var listener = go.GetComponent<EventTriggerListener>();
        if (listener == null)
        {
            listener = go.AddComponent<EventTriggerListener>();
        }
        return listener;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        onClick?.Invoke(gameObject);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        IsLongClick = true;
        onDown?.Invoke(gameObject);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        onUp?.Invoke(gameObject);
        IsLongClick = false;
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        onEnter?.Invoke(gameObject);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        IsLongClick = false;
    }
}
