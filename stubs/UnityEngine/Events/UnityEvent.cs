// Stand-in for Unity's UnityEvent: an event without argument that calls its listeners in order.
using System;

namespace UnityEngine.Events
{
	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call)
		{
			listeners.Add(call);
		}

		public void RemoveListener(UnityAction call)
		{
			listeners.Remove(call);
		}

		public void Invoke()
		{
			foreach (Delegate d in current()) {
				((UnityAction)d)();
			}
		}
	}
}
