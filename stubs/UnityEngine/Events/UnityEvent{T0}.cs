// Stand-in for Unity's UnityEvent<T0>: an event with one argument (made concrete by a subclass, as in Unity).
using System;

namespace UnityEngine.Events
{
	[Serializable]
	public abstract class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call)
		{
			listeners.Add(call);
		}

		public void RemoveListener(UnityAction<T0> call)
		{
			listeners.Remove(call);
		}

		public void Invoke(T0 arg0)
		{
			foreach (Delegate d in current()) {
				((UnityAction<T0>)d)(arg0);
			}
		}
	}
}
