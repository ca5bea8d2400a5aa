// Stand-in for the Unity engine: EventTrigger, whose entries run for the pointer events the host delivers.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.EventSystems;

/// <summary>
/// Holds only the two pointer types the stub's EventTrigger runs; Unity's enum lists many more
/// events.
/// </summary>
public enum EventTriggerType {
	PointerDown = 2,
	PointerUp = 3
}

public class BaseEventData { }

public class EventTrigger : MonoBehaviour {
	[Serializable]
	public class TriggerEvent : UnityEvent<BaseEventData> { }

	[Serializable]
	public class Entry {
		public EventTriggerType eventID;
		public TriggerEvent callback = new TriggerEvent();
	}

	public List<Entry> triggers = new List<Entry>();

	public virtual void OnPointerDown(PointerEventData eventData) => Execute(EventTriggerType.PointerDown, eventData);

	public virtual void OnPointerUp(PointerEventData eventData) => Execute(EventTriggerType.PointerUp, eventData);

	void Execute(EventTriggerType id, BaseEventData eventData) {
		foreach (Entry entry in triggers)
			if (entry.eventID == id) entry.callback.Invoke(eventData);
	}
}
