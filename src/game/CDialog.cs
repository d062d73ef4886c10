/*
 * Runs a paged two-character dialog at level start while the game is paused. Awake freezes time,
 * and Start reads portrait names and a text key prefix from CLevelConfig and shows the first line.
 * Each mouse release in Update then shows either the next chunk of an over-long line or the next
 * numbered line. Lines are fetched as the key prefix plus 1, 2, 3 and so on. The first key the
 * localizer cannot resolve closes the panel and sets Time.timeScale back to 1.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

namespace game
{
	public class CDialog : MonoBehaviour
	{
		private List<string> names;
		private string strings_key;

		public GameObject dialog_panel;
		public Image pers_left;
		public Image pers_right;
		public Image bubble_left;
		public Image bubble_right;

		private int current_string = 0;

		private Text text_left;
		private Text text_right;

		/// <summary>
		/// When true, names[0] is the left portrait and the first line appears in the left bubble.
		/// </summary>
		private bool is_left_first = true;

		/// <summary>
		/// Set by TextCuter when a line was too long; textPart then holds the rest still to be
		/// shown.
		/// </summary>
		private bool notAllText = false;
		private string textPart;

		void Awake ()
		{
			Time.timeScale = 0;
		}

		void Start ()
		{
			if (CLevelConfig.Instance) {
				names = CLevelConfig.Instance.dialog_names;
				strings_key = CLevelConfig.Instance.dialog_key;
				is_left_first = CLevelConfig.Instance.dialog_left_first;
			}

			// Tabs, newlines and carriage returns are removed from every name before it is used as
			// a Resources path or a localization key; at least two names are needed for the
			// portrait lookups below.
			for (int i = 0; i < names.Count; ++i) {
				names [i] = names [i].Replace ("\t", string.Empty).Replace ("\n", string.Empty).Replace ("\r", string.Empty);
			}

			if (strings_key != string.Empty) {
				dialog_panel.SetActive (true);
				Time.timeScale = 0;


				string left_pers_image = names [is_left_first ? 0 : 1];
				string right_pers_image = names [is_left_first ? 1 : 0];
				pers_left.sprite = Resources.Load<Sprite> (left_pers_image);
				if (TextReplaceController.instance) {
					dialog_panel.getChildGameObject ("left_pers_name").GetComponent<Text> ().text = getNameByKey (left_pers_image);
				}
				// An empty second name hides the right portrait and both of its background
				// objects, leaving only the left speaker.
				if (right_pers_image != string.Empty) {
					pers_right.sprite = Resources.Load<Sprite> (right_pers_image);
					if (TextReplaceController.instance) {
						dialog_panel.getChildGameObject ("right_pers_name").GetComponent<Text> ().text = getNameByKey (right_pers_image);
					}
				} else {
					pers_right.gameObject.SetActive(false);
					dialog_panel.getChildGameObject ("right_bg").SetActive(false);
					dialog_panel.getChildGameObject ("right_hg").SetActive(false);
				}

				text_left = bubble_left.gameObject.getChildGameObject ("text").GetComponent<Text> ();
				text_right = bubble_right.gameObject.getChildGameObject ("text").GetComponent<Text> ();

				// Set to the opposite of the wanted side, because showNextString flips the bubbles
				// before it shows a line: with is_left_first true, the left bubble starts hidden
				// and the first line lands on the left.
				bubble_left.gameObject.SetActive (!is_left_first);
				showNextString ();
			} else {
				hidePanel ();
			}
		}

		/// <summary>
		/// Looks up "&lt;name&gt;_name". If the lookup returns the key unchanged, it retries with
		/// the last "_suffix" stripped, for example "elder_sad" becomes "elder_name". A name
		/// without '_' gives the key itself.
		/// </summary>
		private string getNameByKey (string _name)
		{
			Debug.Log (_name + "_name");
			string localized = TextReplaceController.instance.getTextByKey (_name + "_name");
			if (localized != _name + "_name" || _name.IndexOf ('_') < 0) {
				return localized;
			}
			_name = _name.Substring(0, _name.LastIndexOf('_'));
			Debug.Log (_name + "_name");
			return TextReplaceController.instance.getTextByKey (_name + "_name");

		}

		void Update ()
		{
			// Update still runs while Time.timeScale is 0, so clicks advance the dialog during the
			// pause.
			if (dialog_panel.activeSelf == true && Input.GetMouseButtonUp (0)) {
				if (notAllText) {
					showNextStringPart ();
				} else {
					showNextString ();
				}
			}
		}

		private void showNextString ()
		{
			// current_string starts at 0, so the first key read is strings_key + "1".
			current_string++;



			string to_localize_string = strings_key + current_string;
			string localized_string = to_localize_string;

			if (TextReplaceController.instance) {
				localized_string = TextReplaceController.instance.getTextByKey (to_localize_string);
			}

			// A lookup that returns the key itself counts as a missing line and ends the dialog;
			// without a TextReplaceController the first lookup always ends it.
			if (localized_string == to_localize_string) {
				hidePanel ();
				return;
			}

			bool left_was_shown = bubble_left.gameObject.activeSelf;

			localized_string = TextCuter(localized_string);

			bubble_left.gameObject.SetActive (!left_was_shown);
			bubble_right.gameObject.SetActive (left_was_shown);

			// Both bubbles get the same text; only the one just activated is visible.
			text_left.text = localized_string;
			text_right.text = localized_string; 

			// The speaker's portrait is replaced by names[current_string - 1] while that entry
			// exists; for example, the third line loads names[2] into whichever side now speaks.
			if (current_string <= names.Count) {
				Image current_pers = left_was_shown ? pers_right : pers_left;
				current_pers.sprite = Resources.Load<Sprite> (names [current_string - 1]);
			}

			// A line reading "-" is skipped at once, but the bubbles have already flipped, so the
			// following line appears on the same side as the line before the dash.
			if (localized_string == "-") {
				showNextString ();
			}
		}

		/// <summary>
		/// Texts longer than 150 characters are cut at the last '.', '!', '?' or ';' within the
		/// first 150. Failing that, at a ',', and then at a space, or at 150, with "..." appended.
		/// The remainder goes to textPart and notAllText is set.
		/// </summary>
		private string TextCuter(string text) {
			int shift = 150;
			notAllText = text.Length > shift;
			
			if (!notAllText) {
				return text;
			}
			string splintCharacter;
			// Example: for a 200-character text whose last '.' in range is at index 99, the chunk
			// is characters 0 to 98 plus ".", and textPart keeps the 100 characters after it. The
			// next click shows that remainder whole and clears notAllText.
			int indexOfLastWord = text.LastIndexOfAny (new char[]{'.', '!', '?', ';'}, shift);
			if (indexOfLastWord < 0) {
				indexOfLastWord = text.LastIndexOf (',', shift);
				if (indexOfLastWord < 0) {
					splintCharacter = "...";
					indexOfLastWord = text.LastIndexOf (' ', shift);
					if (indexOfLastWord < 0) {
						// No space either: a space is put in at shift to cut the text there.
						text = text.Insert (shift, " ");
						indexOfLastWord = shift;
					}
				} else {
					splintCharacter = ",";
				}
			} else {
				splintCharacter = text [indexOfLastWord].ToString ();
			}
			
			// The cut character is dropped from the remainder.
			textPart = text.Remove (0, indexOfLastWord + 1);
			return text.Substring (0, indexOfLastWord) + splintCharacter;
		}

		/// <summary>
		/// Shows the next chunk in the current bubble, keeping the same speaker and portrait.
		/// </summary>
		private void showNextStringPart () {
			string localized_string = TextCuter (textPart);
			
			text_left.text = localized_string;
			text_right.text = localized_string; 
		}
		
		private void hidePanel ()
		{
			Time.timeScale = 1;
			dialog_panel.SetActive (false);
		}

		/// <summary>
		/// Grows the bubble from zero to full scale over _timer seconds of scaled time; Lerp clamps
		/// the final overshooting step to full size.
		/// </summary>
		private IEnumerator showBubble (float _timer, Image _bubble)
		{
			float elapsed_time = 0;
			while (elapsed_time < _timer) {
				elapsed_time += Time.deltaTime;
				_bubble.rectTransform.localScale = Vector3.Lerp (new Vector3 (0, 0, 1), new Vector3 (1, 1, 1), elapsed_time / _timer);
				yield return new WaitForEndOfFrame ();
			}
		}


	}
}
