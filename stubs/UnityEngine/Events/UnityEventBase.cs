// Stand-in for Unity's UnityEventBase: the listeners of an event, in a plain list.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	[Serializable]
	public abstract class UnityEventBase
	{
		protected List<Delegate> listeners = new List<Delegate>();

		public void RemoveAllListeners()
		{
			listeners.Clear();
		}

		// A listener may add or remove listeners while the event runs: the call goes to those present at the start.
		protected List<Delegate> current()
		{
			return new List<Delegate>(listeners);
		}
	}
}
