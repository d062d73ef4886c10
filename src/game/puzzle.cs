/*
 * Shows a puzzle piece only while the profile's puzzle_part property for its level is 0, and
 * otherwise hides it. Hovering over the piece shows the sibling Tip with the level's label.
 */
using UnityEngine;
using UnityEngine.UI;

namespace game{
	public class puzzle : MonoBehaviour {

		public int level = 1;
		GameObject tip;
		string level_text;

		void Start () {
			bool active = CProfileManager.Instance.current_profile.getProperty("puzzle_part" + level) == 0;
			gameObject.SetActive( active );
			if( !active ) return;
			tip = CommonIncludes.getChildGameObject(transform.parent.gameObject, "Tip");

			level_text = level.ToString();
			// Level codes from 1000 up become level mod 1000 plus (B), and codes from 100 up
			// become level mod 100 plus (A). So 1007 gives 7(B) and 112 gives 12(A).
			if( (level/1000) > 0 ) {
				level_text = (level % 1000).ToString() + "(B)";
			} else if( (level/100) > 0 ) {
				level_text = (level % 100).ToString() + "(A)";
			}
		}

		void OnMouseEnter() {
			tip.SetActive( true );
			CommonIncludes.getChildGameObject(tip,"Text").GetComponent< Text >().text = TextReplaceController.instance.getTextWithParameter< string >( "artef_hide_text1", level_text );

			tip.GetComponent<RectTransform>().anchoredPosition = GetComponent<RectTransform>().anchoredPosition;
		}

		void OnMouseExit() {
			tip.SetActive( false );
		}
	}
}
