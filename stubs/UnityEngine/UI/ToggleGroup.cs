// Stand-in for Unity's ToggleGroup: keeps at most one of its active toggles on.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class ToggleGroup : UIBehaviour
	{
		public bool allowSwitchOff;

		// The active, enabled toggles of this group (those Unity's toggles register while enabled).
		List<Toggle> toggles()
		{
			List<Toggle> list = new List<Toggle>();
			foreach (Toggle t in FindObjectsOfType<Toggle>()) {
				if (t.group == this) {
					list.Add(t);
				}
			}
			return list;
		}

		public void NotifyToggleOn(Toggle toggle)
		{
			foreach (Toggle t in toggles()) {
				if (t != toggle) {
					t.isOn = false;
				}
			}
		}

		public bool AnyTogglesOn()
		{
			return toggles().Exists(t => t.isOn);
		}
	}
}
