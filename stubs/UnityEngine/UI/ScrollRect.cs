// Stand-in for Unity's ScrollRect: holds its content, normalized position and velocity as set; nothing
// scrolls by itself, and onValueChanged is a real UnityEvent the example or a test may invoke.
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class ScrollRect : UIBehaviour
	{
		public class ScrollRectEvent : UnityEvent<Vector2> {}

		public RectTransform content;
		public float verticalNormalizedPosition;
		public Vector2 velocity;
		public ScrollRectEvent onValueChanged = new ScrollRectEvent();

		public void StopMovement() { velocity = Vector2.zero; }
	}
}
