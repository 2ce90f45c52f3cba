/*
 * Re-raises the EventSystem begin-drag and end-drag callbacks on this object as parameterless
 * UnityEvents. Listeners can then subscribe in code without handling PointerEventData.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;


public class ScrollRectDrag : MonoBehaviour, IBeginDragHandler, IEndDragHandler
{
    [HideInInspector]
    public UnityEvent onBeginDrag;
    [HideInInspector]
    public UnityEvent onEndDrag;
    void Awake()
    {
        // Serialization may leave the events null, so they are created here before any listener
        // subscribes in Start.
        if (onBeginDrag == null)
        {
            onBeginDrag = new UnityEvent();
        }
        if (onEndDrag == null)
        {
            onEndDrag = new UnityEvent();
        }
    }
    public void OnBeginDrag(PointerEventData data)
    {
        if (onBeginDrag != null)
        {
            onBeginDrag.Invoke();
        }
    }
    public void OnEndDrag(PointerEventData data)
    {
        if (onEndDrag != null)
        {
            onEndDrag.Invoke();
        }
    }
}
