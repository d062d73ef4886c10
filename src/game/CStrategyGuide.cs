/*
 * Drives a strategy-guide panel. The user picks a level set (normal, extra or collect) and pages
 * through its levels in groups of step buttons. For the selected level the panel shows a
 * screenshot, a task list, advice and numbered strategy lines. Tasks are parsed once in Awake from
 * an XML text asset into a dictionary; advice and strategy come from TextReplaceController keys.
 * selectSetting must run before the paging and level methods, because it sets current_level_count
 * and from_level, which those methods share.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;
using System.Collections.Generic;

namespace game {
	public class CStrategyGuide : MonoBehaviour {
		public string current_setting = "";

		public GameObject settings_list;
		public GameObject levels_list;
		public List<CTextButton> level_buttons_text;
		public Button previous_level_button;
		public Button next_level_button;
		public Button previous_list_button;
		public Button next_list_button;
		public Image level_image;
		public GameObject scroll_strings;

		public GameObject level_arrow;

		private int step = 10;
		public int normal_level_count = 42;
		public int extra_level_count = 18;
		public int collect_level_count = 15;
		public int current_level = 0;
		public int current_level_count = 0;
		public int from_level = 0;
		private string current_postfix = "";

		private Dictionary<int,string> levelsTasksStrings = new Dictionary<int, string>();
		public Text TasksText;
		public Text AdviceText;
		public Text StrategyText;
		public TextAsset LevelsTasksXML;

		public string screenshot_path = "assets/images/main menu/manual_panel/Resources/";

		void Awake()
		{
			reset();
			fillLevelsTasksStrings();
			Debug.Log ("-start-");
		}
		/// <summary>
		/// Reads the XML line by line. A level line starts collecting tasks under its number, each
		/// obj line adds one resolved task string, and a closing level line stores them joined by
		/// newlines. The keys must match fillList's lookup: the level number, plus 100 for extra or
		/// 1000 for collect. A repeated level number makes Dictionary.Add throw.
		/// </summary>
		void fillLevelsTasksStrings(){
			if(LevelsTasksXML == null){
				return;
			}
			string str_obj_tag = "\t<obj";
			string str_lv_tag = @"<level";
			string[] lines = LevelsTasksXML.text.Split( '\n' );
			List<string> curLevelTaskStr = new List<string>();
			int curLvl = -1;
			for(int i=0;i<lines.Length;++i){
				string line = lines[i];
				// Only the short level open/close lines are under 14 characters; a blank or short
				// line that is neither is passed over.
				if (line.Length < 14) { // if line is <level*"> or </level>
					if (line.StartsWith (str_lv_tag)) {
						// Strips the tag and the last two characters. For <level7"> this reads
						// Substring(6, 1), which gives 7.
						curLvl = Int32.Parse (line.Substring(str_lv_tag.Length, line.Length - str_lv_tag.Length - 2));
					} else if (line.StartsWith ("</level")) {
						levelsTasksStrings.Add(curLvl, String.Join("\n", curLevelTaskStr.ToArray()) );
						curLevelTaskStr.Clear();
					}
				}else if(line.Substring(0, str_obj_tag.Length) == str_obj_tag ){ //if line is <obj
					// Only the first two quoted values are used: the first becomes the first
					// argument to getTextWithParameter and the second becomes the second argument.
					int quote1 = line.IndexOf('"');
					int quote2 = line.IndexOf('"', quote1+1);
					int quote3 = line.IndexOf('"', quote2+1);
					int quote4 = line.IndexOf('"', quote3+1);
					++quote1;
					++quote3;
					
					string text_key = line.Substring(quote3,quote4-quote3);
					string text_param = line.Substring(quote1,quote2-quote1);

					curLevelTaskStr.Add(TextReplaceController.instance.getTextWithParameter<string>(text_param, text_key));


				}
			}
			
		}
		public void reset()
		{
			settings_list.SetActive( true );
			levels_list.SetActive( false );

			previous_level_button.interactable = false;
			next_level_button.interactable = false;
			previous_list_button.interactable = false;
			next_list_button.interactable = false;
			level_image.enabled = false;
			current_level = 0;
			current_setting = "";

			scroll_strings.SetActive( false );

		}


		public void selectSetting( string _setting ) {
			current_setting = _setting;
			current_level = 1;
			from_level = 1;

			settings_list.SetActive( false );
			levels_list.SetActive( true );

			if( _setting == "normal" ) {
				current_level_count = normal_level_count;
				current_postfix = "";
			} else if( _setting == "extra" ) {
				current_level_count = extra_level_count;
				current_postfix = "(A)";
			} else if( _setting == "collect" ) {
				current_level_count = collect_level_count;
				current_postfix = "(B)";
			}

			configLevelButtons( from_level, current_postfix );

			updateLevelArrowPosition();

			fillList( current_level, current_setting );

			next_level_button.interactable = true;
			next_list_button.interactable = true;
		}

		/// <summary>
		/// Labels the buttons with consecutive level numbers starting at from_number; buttons past
		/// current_level_count are blanked and disabled. For example, with 18 extra levels and
		/// from_number 11, the buttons show 11(A) to 18(A) and the last two are empty.
		/// </summary>
		private void configLevelButtons( int from_number, string postfix_text="" ){
			foreach( CTextButton one_level_button in level_buttons_text ) {
				if( from_number > current_level_count ) {
					one_level_button.setText( "" );
					one_level_button.GetComponent< Button >().interactable = false;
				} else {
					string level_text = TextReplaceController.instance.getTextWithParameter< string >( "Level",  from_number + postfix_text );
					one_level_button.setText( level_text );
					one_level_button.GetComponent< Button >().interactable = true;
					++from_number;
				}
			}
		}

		/// <summary>
		/// Pages by step levels and selects the first level of the new page. With 42 normal levels,
		/// going forward visits 1, 11, 21, 31 and 41. At 41, 51 exceeds 42, so the next-page button
		/// is disabled and further presses return early.
		/// </summary>
		public void shiftListPress( bool next_bottom_list ) {
			if( next_bottom_list ) {
				if( (from_level + step) > current_level_count ) {
					return;
				}
				from_level += step;
				current_level = from_level;
				previous_list_button.interactable = true;
				previous_level_button.interactable = true;
				if( ( from_level + step ) > current_level_count ) {
					next_list_button.interactable = false;
				}
			} else {
				if( ( from_level - step ) < 1 ) {
					return;
				}
				from_level -= step;
				current_level = from_level;
				next_list_button.interactable = true;
				if( (from_level - step) < 1 ) {
					previous_list_button.interactable = false;
				}
			}

			configLevelButtons( from_level, current_postfix );

			updateLevelArrowPosition();

			fillList( current_level, current_setting );
		}

		public void shiftLevelPress( bool next_bottom_level ) {
			if( next_bottom_level ) {
				if( current_level >= current_level_count ) {
					return;
				}
				++current_level;
				previous_level_button.interactable = true;
				if( current_level == current_level_count ) {
					next_level_button.interactable = false;
				}
				if( current_level >= ( from_level + step ) ) {
					shiftListPress( true );
				}
			} else {
				if( current_level == 1 ) {
					return;
				}
				--current_level;
				next_level_button.interactable = true;
				if( current_level == 1 ) {
					previous_level_button.interactable = false;
				}
				if( current_level < from_level ) {
					shiftListPress( false );
					// Paging back left the selection on the new page's first level; this moves it
					// to that page's last level. Stepping back from 11 therefore lands on 10, not
					// 1.
					current_level = from_level + step - 1;
				}
			}

			updateLevelArrowPosition();

			fillList( current_level, current_setting );
		}

		private void updateLevelArrowPosition() {
			// Picks the row within the page: level 23 gives 22 % 10 = 2, the third button. If that
			// row is beyond the button list, the arrow stays where it is.
			if( ( current_level - 1 ) % step >= level_buttons_text.Count ) {
				return;
			}

			Vector2 position_arrow = level_arrow.GetComponent<RectTransform>().anchoredPosition;
			position_arrow.y = level_buttons_text[ ( current_level - 1 ) % step ].GetComponent<RectTransform>().anchoredPosition.y;
			level_arrow.GetComponent<RectTransform>().anchoredPosition = position_arrow;
		}

		/// <summary>
		/// level_number is the 1-based position of the button on the page, so on the page starting
		/// at 11 the third button selects 13. Buttons past the last level are ignored.
		/// </summary>
		public void levelPress( int level_number ) {
			if( ((from_level+level_number) - 1) > current_level_count ) {
				return;
			}
			current_level = from_level + level_number - 1;

			if( current_level == 1 ) {
				previous_level_button.interactable = false;
			} else {
				previous_level_button.interactable = true;
			}
			if( current_level == current_level_count ) {
				next_level_button.interactable = false;
			} else {
				next_level_button.interactable = true;
			}
			
			updateLevelArrowPosition();

			fillList( current_level, current_setting );
		}

		private void fillList( int _level, string _setting ) {
			// Keys take the form M{level}_{setting}_, for example M5_normal_advice and
			// M5_normal_strategy1.
			string str_key = "M" + _level + "_" + _setting + "_";
			string advice_text = TextReplaceController.instance.getTextByKey( str_key + "advice" );
			List< string > list_strings = new List<string>();
			// Probes strategy1, strategy2 and so on, and stops at the first key that getTextByKey
			// returns unchanged. Each line found is prefixed with its number, as in 1.text.
			for( int index_string = 1 ; ; index_string++ ) {
				string text_key = str_key + "strategy" + index_string;
				string tmp_text_string = TextReplaceController.instance.getTextByKey( text_key );
				if(text_key == tmp_text_string){
					break;
				}
				list_strings.Add( index_string.ToString() + '.' + tmp_text_string );
			}
			string strategy_text = string.Join( "\n", list_strings.ToArray() );
			Resources.UnloadUnusedAssets();

			// Loads the screenshot from Resources at setting/level, for example extra/5. Unused
			// assets are released just before the load.
			level_image.sprite = Resources.Load<Sprite>( _setting + "/" + _level );

			level_image.enabled = true;
			scroll_strings.SetActive( true );
			string task_text;
			int task_key = _level;
			// Converts the setting to a dictionary key: a setting starting with n keeps the level
			// number, e adds 100, and anything else adds 1000. If there is no entry, task_text
			// stays null and the tasks box shows only the newline.
			if(_setting[0] != 'n')
				task_key += (_setting[0] == 'e' ? 100 : 1000);
			levelsTasksStrings.TryGetValue(task_key, out task_text);
			TasksText.text =  (task_text + '\n');
			AdviceText.text =  (advice_text + '\n');
			StrategyText.text = (strategy_text + '\n');
		}

		/// <summary>
		/// Opens directly on the level being played by decoding its number: above 1000 means
		/// collect, above 100 means extra, and the value mod 100 is the level. So 1012 shows
		/// collect level 12. reset runs first, so the setting chooser stays shown.
		/// </summary>
		public void showFromCurrentLevel() {
			gameObject.SetActive( true );
			reset();
			int origin_level = CGameController.Instance.current_level;
			string cur_setting = "normal";
			if( origin_level > 1000 ) {
				cur_setting = "collect";
			} else if( origin_level > 100 ) {
				cur_setting = "extra";
			}
			Debug.Log( "-fill list- " + origin_level % 100 + "   " + cur_setting );
			fillList( origin_level % 100, cur_setting );
		}
	}
}
