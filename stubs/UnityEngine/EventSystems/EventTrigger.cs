// Stand-in for Unity's EventTrigger: calls the callbacks of its entries when the pointer enters, leaves, presses,
// releases or clicks its object.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
	public class EventTrigger : MonoBehaviour, IPointerTarget
	{
		[Serializable]
		public class TriggerEvent : UnityEvent<BaseEventData>
		{
		}

		[Serializable]
		public class Entry
		{
			public EventTriggerType eventID = EventTriggerType.PointerClick;
			public TriggerEvent callback = new TriggerEvent();
		}

		public List<Entry> triggers = new List<Entry>();

		void fire(EventTriggerType id)
		{
			if (!enabled || !gameObject.activeInHierarchy) {
				return;
			}
			// Callbacks get a bare BaseEventData with no position or button, unlike Unity, which
			// passes a PointerEventData for these pointer events.
			BaseEventData data = new BaseEventData();
			foreach (Entry e in new List<Entry>(triggers)) {
				if (e.eventID == id && e.callback != null) {
					e.callback.Invoke(data);
				}
			}
		}

		void IPointerTarget.pointerEnter() { fire(EventTriggerType.PointerEnter); }
		void IPointerTarget.pointerExit() { fire(EventTriggerType.PointerExit); }
		void IPointerTarget.pointerDown(int button) { fire(EventTriggerType.PointerDown); }
		void IPointerTarget.pointerUp(int button) { fire(EventTriggerType.PointerUp); }
		void IPointerTarget.pointerClick(int button) { fire(EventTriggerType.PointerClick); }
	}
}
