/*
 * Shows a collectible puzzle piece only in collector mode, and only while the current level's
 * piece has not yet been taken. Clicking it shows the notice panel for 4 seconds and records the
 * piece in the saved profile.
 */
using UnityEngine;
using System.Collections;

namespace game
{
	public class PuzzlePart : MonoBehaviour {

		void OnEnable() 
		{
			if (CGameController.Instance && CProfileManager.Instance)
			{
				int level = CGameController.Instance.current_level;
				if (!CGameController.Instance.COLLECTOR_MODE ||
				    CProfileManager.Instance.current_profile.getProperty("puzzle_part" + level) != 0)
				{
					gameObject.SetActive(false);
				}
			}
		}

		void Update () 
		{
		}

		public static IEnumerator showPanel(GameObject panel)
		{
			panel.SetActive(true);
            yield return new WaitForSeconds(4);
			panel.SetActive(false);
		}

		public void OnMouseUp()
		{
			StartCoroutine(
				showPanel(CommonIncludes.getChildGameObject(CLevelController.Instance.gameObject, "new_puzzle_panel")));
			// Without a game controller, the piece is recorded under level 0.
			int level = 0;
			if (CGameController.Instance)
			{
				level = CGameController.Instance.current_level;
			}
			CProfileManager.Instance.current_profile.setProperty("puzzle_part" + level, 1);
			CProfileManager.Instance.saveProfile();
		}
	}
}
