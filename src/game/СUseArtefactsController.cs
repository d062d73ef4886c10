using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace game
{
	/// <summary>
	/// The artefact chooser of a level: toggle i stands for artefact i. Confirming hands the chosen
	/// 0-based indices to CUpArtefactsPanel and closes the chooser; while it is open the level is
	/// blocked.
	/// </summary>
	public class СUseArtefactsController : MonoBehaviour
	{
		public List<Toggle> artefact_toggles;
		public Button ok_button;
		public int max_selected = 3;

		void Awake ()
		{
			foreach (Toggle toggle in artefact_toggles) {
				toggle.onValueChanged.AddListener (onToggleChanged);
			}
			ok_button.onClick.AddListener (applyChoice);
		}

		// Once max_selected are chosen, the others can't be.
		void onToggleChanged (bool isOn)
		{
			int selected = getSelected ().Count;
			foreach (Toggle toggle in artefact_toggles) {
				toggle.interactable = toggle.isOn || selected < max_selected;
			}
		}

		List<int> getSelected ()
		{
			List<int> selected = new List<int> ();
			for (int i = 0; i < artefact_toggles.Count && selected.Count < max_selected; i++) {
				if (artefact_toggles [i].isOn) {
					selected.Add (i);
				}
			}
			return selected;
		}

		public void applyChoice ()
		{
			if (!gameObject.activeSelf) {
				return;
			}
			List<int> selected = getSelected ();
			gameObject.SetActive (false);
			if (selected.Count > 0 && CUpArtefactsPanel.Instance) {
				CUpArtefactsPanel.Instance.EnableByArtefactController (selected);
			}
		}
	}
}
