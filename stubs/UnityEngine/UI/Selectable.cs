// Stand-in for Unity's Selectable and Button: hold the interactable flag; onClick is a real UnityEvent
// (the example or a test presses a button with onClick.Invoke()).
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Selectable : UIBehaviour
	{
		public bool interactable = true;
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent {}

		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}
}
