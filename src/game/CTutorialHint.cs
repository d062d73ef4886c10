/*
 * HintOff deactivates the hint's own GameObject until something activates it again.
 */
using UnityEngine;

namespace game
{
	public class CTutorialHint : MonoBehaviour
	{
		public void HintOff ()
		{
			gameObject.SetActive (false);
		}
	}
}
