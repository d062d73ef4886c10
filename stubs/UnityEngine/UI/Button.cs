// Stand-in for Unity's Button: a left click invokes onClick while the button is active, enabled and interactable.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Button : Selectable
	{
		[Serializable]
		public class ButtonClickedEvent : UnityEvent
		{
		}

		public ButtonClickedEvent onClick = new ButtonClickedEvent();

		internal override void click(int button)
		{
			if (takesClick(button)) {
				onClick.Invoke();
			}
		}
	}
}
