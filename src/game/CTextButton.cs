/*
 * Lets list code set the label of a button's Text.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace game {
	public class CTextButton : MonoBehaviour {

		public Text text;

		public void setText( string str ) {
			text.text = str;
		}
	}
}
