// Stand-in for Unity's pointer event data and the handler interfaces src implements: carry no data,
// since no caller reads any; the example or a test calls a handler as the event system would.
namespace UnityEngine.EventSystems
{
	public class BaseEventData {}
	public class PointerEventData : BaseEventData {}

	public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }
	public interface IBeginDragHandler { void OnBeginDrag(PointerEventData eventData); }
	public interface IEndDragHandler { void OnEndDrag(PointerEventData eventData); }
}
