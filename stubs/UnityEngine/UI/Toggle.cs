// Stand-in for Unity's Toggle: an on/off control; a change of isOn fires onValueChanged, a click flips it, and in a
// ToggleGroup turning one on turns the others off.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Toggle : Selectable
	{
		[Serializable]
		public class ToggleEvent : UnityEvent<bool>
		{
		}

		public ToggleEvent onValueChanged = new ToggleEvent();
		public ToggleGroup group;
		bool on;

		public bool isOn
		{
			get { return on; }
			set { set(value); }
		}

		// As Unity's: the last toggle on in a group that may not be all off stays on (and still reports it).
		void set(bool value)
		{
			if (on == value) {
				return;
			}
			on = value;
			if (group != null && IsActive()) {
				if (on || (!group.AnyTogglesOn() && !group.allowSwitchOff)) {
					on = true;
					group.NotifyToggleOn(this);
				}
			}
			onValueChanged.Invoke(on);
		}

		internal override void click(int button)
		{
			if (takesClick(button)) {
				isOn = !isOn;
			}
		}
	}
}
