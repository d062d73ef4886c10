/*
 * Controls the main menu's overlay panels. showPanel records the opened panel in current_panel and
 * activates it. hideCurrentPanel, which the Escape key also triggers unless isIgnorEsc is set,
 * closes the panel current_panel names and sets current_panel to the panel underneath, so credits
 * return to settings and extras sub-panels return to extras. From the main panel, hideCurrentPanel
 * opens the quit prompt. The map entry points set current_level and then pass through
 * isMapPresetGood, which on a profile's first play shows the game-mode panel instead of moving on.
 * Closing that panel then loads the map.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace game
{
	public class CMainMenuScene : MonoBehaviour {

		/// <summary>
		/// The panel fields are compared by reference in showPanel to decide the value of
		/// current_panel.
		/// </summary>
		public GameObject quit_panel;
		public GameObject game_mode_panel;
		public GameObject settings_panel;
		public GameObject awards_panel;
		public GameObject credits_panel;
		public GameObject new_player_panel;

		public GameObject extras_panel;
		public GameObject puzzle_panel;
		public GameObject guide_panel;
		public GameObject download_music_panel;
		public GameObject download_image_panel;

		public GameObject collection_close_panel;
		public GameObject more_game_panel;

		public GameObject in_app_purchase_panel;

		public Text playerName;
		/// <summary>
		/// When true, Update ignores the Escape key.
		/// </summary>
		public bool isIgnorEsc = false;

		/// <summary>
		/// Set only in isMapPresetGood on a first play, so closing the game-mode panel then loads
		/// the map.
		/// </summary>
		bool first_play_press = false;

		private void Start()
		{
			bool collector_mode = CGameController.Instance.COLLECTOR_MODE;

			// The collection panel, looked up by name, is visible only in collector mode.
			GameObject.Find("CollectionPanel").SetActive(collector_mode);
			reloadPlayerName();
		}

		private void reloadPlayerName()
		{
		}

		private void Update()
		{
            if(isIgnorEsc)
            { return; }

			if (Input.GetKeyDown(KeyCode.Escape))
			{
				hideCurrentPanel();
			}
		}

		public void showPanel(GameObject _panel)
		{
			if(_panel == quit_panel)
			{
				current_panel = MAIN_MENU_PANEL.QUIT_PANEL;
			}
			else
				if(_panel == game_mode_panel)
			{
				current_panel = MAIN_MENU_PANEL.GAME_MODE_PANEL;
			}
			else
				if(_panel == settings_panel)
			{
				current_panel = MAIN_MENU_PANEL.SETTINGS_PANEL;
			}
				else
					if(_panel == awards_panel)
				{
					current_panel = MAIN_MENU_PANEL.AWARDS_PANEL;
				}
				else
					if(_panel == credits_panel)
				{
					current_panel = MAIN_MENU_PANEL.CREDITS_PANEL;
				}
			else
				if(_panel == new_player_panel)
			{
				current_panel = MAIN_MENU_PANEL.NEW_PLAYER_PANEL;
			}

			else
				if(_panel == extras_panel)
			{
				current_panel = MAIN_MENU_PANEL.EXTRAS_PANEL;
			}
			else
				if(_panel == puzzle_panel)
			{
				current_panel = MAIN_MENU_PANEL.PUZZLE_PANEL;
			}
			else
				if(_panel == guide_panel)
			{
				current_panel = MAIN_MENU_PANEL.GUIDE_PANEL;
			}
			else
				if(_panel == download_music_panel)
			{
				current_panel = MAIN_MENU_PANEL.DOWNLOAD_MUSIC_PANEL;
			}
			else
				if(_panel == download_image_panel)
			{
				current_panel = MAIN_MENU_PANEL.DOWNLOAD_IMAGE_PANEL;
			}
			else
				if(_panel == collection_close_panel)
			{
				current_panel = MAIN_MENU_PANEL.COLLECTION_CLOSE_PANEL;
			}
			else
				if(_panel == more_game_panel)
			{
				current_panel = MAIN_MENU_PANEL.MORE_GAME_PANEL;
			}

			// The passed panel is activated even if it matched none of the fields above, in which
			// case current_panel keeps its old value.
			_panel.SetActive(true);

			CSoundManager.Instance.buttonClick();
		}

		public void hideCurrentPanel()
		{
			// Any value not listed below only plays the click sound.
			switch(current_panel)
			{
			case MAIN_MENU_PANEL.MAIN_PANEL:
				current_panel = MAIN_MENU_PANEL.QUIT_PANEL;
				quit_panel.SetActive(true);
				break;
			case MAIN_MENU_PANEL.QUIT_PANEL:
				current_panel = MAIN_MENU_PANEL.MAIN_PANEL;
				quit_panel.SetActive(false);
				break;
            case MAIN_MENU_PANEL.COLLECTION_CLOSE_PANEL:
                current_panel = MAIN_MENU_PANEL.MAIN_PANEL;
                collection_close_panel.SetActive(false);
                break;
            case MAIN_MENU_PANEL.GAME_MODE_PANEL:
				current_panel = MAIN_MENU_PANEL.MAIN_PANEL;
				game_mode_panel.SetActive(false);
				// True only when this panel was opened as the first-play prompt, so closing it
				// continues to the map.
				if(first_play_press)
				{
					CSceneManager.Instance.moveToScene ("MapScene");
				}
				break;
			case MAIN_MENU_PANEL.SETTINGS_PANEL:
				current_panel = MAIN_MENU_PANEL.MAIN_PANEL;
				settings_panel.SetActive(false);
				break;
			case MAIN_MENU_PANEL.AWARDS_PANEL:
				current_panel = MAIN_MENU_PANEL.MAIN_PANEL;
				awards_panel.SetActive(false);
				break;
			case MAIN_MENU_PANEL.CREDITS_PANEL:
				// Leaves current_panel at SETTINGS_PANEL, so the next Escape closes the settings
				// panel.
				current_panel = MAIN_MENU_PANEL.SETTINGS_PANEL;
				credits_panel.SetActive(false);
				break;

			case MAIN_MENU_PANEL.NEW_PLAYER_PANEL:
				
				current_panel = MAIN_MENU_PANEL.MAIN_PANEL;
				reloadPlayerName();
				new_player_panel.SetActive(false);
				break;

			case MAIN_MENU_PANEL.EXTRAS_PANEL:
				current_panel = MAIN_MENU_PANEL.MAIN_PANEL;
				extras_panel.SetActive(false);
				break;
            case MAIN_MENU_PANEL.MORE_GAME_PANEL:
                current_panel = MAIN_MENU_PANEL.MAIN_PANEL;
                more_game_panel.SetActive(false);
                break;
            case MAIN_MENU_PANEL.PUZZLE_PANEL:
			case MAIN_MENU_PANEL.GUIDE_PANEL:
			case MAIN_MENU_PANEL.DOWNLOAD_MUSIC_PANEL:
			case MAIN_MENU_PANEL.DOWNLOAD_IMAGE_PANEL:
			case MAIN_MENU_PANEL.MOVIE_PANEL:
				// All four sub-panels are hidden together, whichever one was open, and control
				// returns to extras.
				current_panel = MAIN_MENU_PANEL.EXTRAS_PANEL;
				puzzle_panel.SetActive(false);
				download_image_panel.SetActive(false);
				guide_panel.SetActive (false);
				download_music_panel.SetActive (false);
				break;
				
			}
			CSoundManager.Instance.buttonClick();
		}

		/// <summary>
		/// Names the panel that the next hideCurrentPanel call will close.
		/// </summary>
		public MAIN_MENU_PANEL current_panel;

		public void quitGame()
		{
			Application.Quit ();	
		}

		public void moveToMapSceneCollection()
		{
			int status = CProfileManager.Instance.current_profile.getProperty("level42_medal");
			
			// A medal value of zero or less blocks the collection unless GAME_PLAY_CHEATS is on.
			if(status <= 0 && !CGameController.Instance.GAME_PLAY_CHEATS)
			{
                showPanel(collection_close_panel);
                return;
			}

			// The collection starts at level 1001, and the standard mode starts at level 1.
			CGameController.Instance.current_level = 1001;//levels increment but ...
			moveToMapScene();
		}

		public void moveToMapSceneStandart()
		{
			CGameController.Instance.current_level = 1;// one instead of 42 (for 42 it's special level

			moveToMapScene();

		}

		public void moveToMapScene()
		{
			// On a first play this shows the game-mode prompt and stops here, without the click
			// sound.
			if(!isMapPresetGood())
			{ 
				return;
			}
			CSoundManager.Instance.buttonClick();
			CSceneManager.Instance.moveToScene ("MapScene");
		}

		private bool isMapPresetGood()
		{
			// Any nonzero stored value means the prompt has already been shown for this profile.
			if(CProfileManager.Instance.current_profile.getProperty("first_play_press") != 0)
			{
				return true;
			}
			first_play_press = true;

			CProfileManager.Instance.current_profile.setProperty("first_play_press", 1);
			// Saving at once keeps the prompt from appearing again in later sessions.
			CProfileManager.Instance.saveProfile();

			// Set directly rather than through showPanel, so Escape closes this panel and
			// first_play_press then loads the map.
			current_panel = MAIN_MENU_PANEL.GAME_MODE_PANEL;
			Button[] buttons = CommonIncludes.getChildGameObject(game_mode_panel.gameObject, "default_buttons/top_button").GetComponentsInChildren<Button>();
			foreach(Button butt in buttons)
			{
				butt.interactable = false;
			}
			CommonIncludes.getChildGameObject (game_mode_panel.gameObject, "continue_button").SetActive(true);
			game_mode_panel.SetActive(true);
			return false;
		}

		public void moveToAllCartoonScene()
		{
			CSoundManager.Instance.buttonClick();
			CSceneManager.Instance.moveToScene ("AllCartoon");
		}
	}
}
