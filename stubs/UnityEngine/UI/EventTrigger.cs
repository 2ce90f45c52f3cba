// Stand-in for Unity's EventTrigger: a pointer event handed to it runs the entries registered for that event type.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
	public enum EventTriggerType { PointerDown = 2, PointerClick = 4 }

	/// <summary>
	/// Handles only pointer down and click, unlike Unity's EventTrigger, which also handles enter,
	/// exit, up and drag.
	/// </summary>
	public class EventTrigger : MonoBehaviour, IPointerDownHandler, IPointerClickHandler
	{
		public class TriggerEvent : UnityEvent<BaseEventData> {}

		public class Entry
		{
			public EventTriggerType eventID = EventTriggerType.PointerClick;
			public TriggerEvent callback = new TriggerEvent();
		}

		public List<Entry> triggers = new List<Entry>();

		void Execute(EventTriggerType id, BaseEventData eventData)
		{
			for (int i = 0; i < triggers.Count; i++)
				if (triggers[i].eventID == id && triggers[i].callback != null)
					triggers[i].callback.Invoke(eventData);
		}

		public virtual void OnPointerDown(PointerEventData eventData) { Execute(EventTriggerType.PointerDown, eventData); }
		public virtual void OnPointerClick(PointerEventData eventData) { Execute(EventTriggerType.PointerClick, eventData); }
	}
}
