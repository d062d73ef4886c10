/*
 * Keeps up to maxPlayerCount player names in PlayerPrefs under PlayerName0, PlayerName1 and so on,
 * and mirrors them into textFields. The user can select, create and delete players and switch
 * difficulty. Start loads the names, restores the last player and difficulty, and hides the panel
 * if any players exist. Every profile load goes through safetyLoadProfile and tryLoadProfile; a
 * broken profile is deleted along with its player and an error message is shown. The difficulty
 * toggles call reSetDifficulty, and setActivModeButtons blocks that call while it changes the
 * toggles itself.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

namespace game
{
	// контроль создания и удаления игроков НА ГЛАВНОМ ЭКРАНЕ ИГРЫ
    public class NewPlayerControl : MonoBehaviour 
    {
		/// <summary>
		/// Returning '\0' makes the InputField drop the typed character, so names contain only
		/// letters and digits.
		/// </summary>
		static InputField.OnValidateInput lettersAndDigitsOnly = delegate(string input, int charIndex, char addedChar)
		{ return char.IsLetterOrDigit(addedChar) ? addedChar : '\0'; };
		
		public List<Text> textFields;
		public Image border;
		public CMainMenuScene main;
		public GameObject deletePanel;
		public GameObject createPanel;
		public Button createPanelCanselButton;
		public Button createPanelOkButton;
		public GameObject mesagePanel;
		public InputField inputField;
		public Text messageField;
		
		public List<Toggle> modeButtons;
		
		
		List<string> playersNames;
		public Text playerNameOnButton;
		
		
		
		float epsilon = 0.5f;
		string key = "PlayerName";
		int maxPlayerCount = 6;
		/// <summary>
		/// This value is returned when no last player name is stored. safetyLoadProfile treats it
		/// as a successful load, so no error message appears on first run.
		/// </summary>
		string defaultValue = "%#$!";
	
		/// <summary>
		/// An index into playersNames; a value equal to playersNames.Count means no player is
		/// selected.
		/// </summary>
		int activeIndex;


		void OnEnable(){
			inputField.text = string.Empty;
			string last_player_name = PlayerPrefs.GetString( "last_player_name" );
			// playersNames is still null on the first enable, which comes before Start.
			if(playersNames != null)
				findActiveIndex(last_player_name);
		}
		
        void Start()
        {
        	loadPlayersName();
			fillPlayersName();
			inputField.onValidateInput += lettersAndDigitsOnly;

			transform.localPosition = new Vector3(0,0,0);

			string last_player_name = PlayerPrefs.GetString( "last_player_name", defaultValue );
			int last_diff = PlayerPrefs.GetInt( "last_player_Difficulty", 0 );

			setActivModeButtons( last_diff );
			
			safetyLoadProfile(last_player_name, last_diff);
			reloadPlayerName();	
			
			if(playersNames.Count > 0)
                gameObject.SetActive(false);
        }
		
        void OnDisable()
        {
            createPanel.SetActive(false);
            deletePanel.SetActive(false);
			mesagePanel.SetActive(false);
        }

        public void reloadPlayerName()
        {
            string player_name = CProfileManager.Instance.current_profile.getShortName();
            playerNameOnButton.text = TextReplaceController.instance.getTextWithParameter<string>("MainMenu_WelcomeTxt", player_name);
        }

		/// <summary>
		/// Loads the profile and applies its cursor and volume settings. A failed load or an empty
		/// player list shows this panel, and an empty list also opens the create panel. If the name
		/// is not in the list, the selection falls back to the first entry.
		/// </summary>
		private bool safetyLoadProfile(string profileName, int profileDifficulty)
		{
			bool   isLoad			= tryLoadProfile(profileName,  profileDifficulty);
			CGameController.Instance.setSystemCursor( CProfileManager.Instance.current_profile.isSystemCursor );

			if(defaultValue == profileName)
			{
				isLoad = true;
				mesagePanel.SetActive(false);
			}		
			if(playersNames.Count <= 0)
			{
				main.showPanel(gameObject);
				activateCreatePanel(true);
			}
			if(!isLoad)
				main.showPanel(gameObject);
			
			findActiveIndex(profileName);
			if(activeIndex >= playersNames.Count)
				setActiveIndex(0);

			CSoundManager.setVolume( CProfileManager.Instance.current_profile.music_volume, CProfileManager.Instance.current_profile.sound_volume );

			return isLoad;
		}
		
		private void loadPlayersName()
		{
			playersNames = new List<string>();
			
			int _playerCount;
			// Reads keys until the first one that is missing. Names whose profile fails
			// checkProfile are deleted, and fillPlayersName then rewrites the rest without gaps.
			// For example, with keys 0 to 2 and name 1 invalid, names 0 and 2 end up under keys 0
			// and 1.
			for (_playerCount = 0; PlayerPrefs.HasKey(key + _playerCount); _playerCount++)
			{
				string _name = PlayerPrefs.GetString(key + _playerCount);
                if (CProfileManager.Instance.checkProfile(_name) == PLAYER_CHECK.PLAYER_OK)
                {
                    playersNames.Add(_name);
                }
                else
                {
                    CProfileManager.Instance.deleteProfile(_name);
                }
			}

			fillPlayersName();

			if (playersNames.Count >= maxPlayerCount)
			{
				GameObject go = CommonIncludes.getChildGameObject(gameObject,"create_button");
				Button button = go.GetComponent<Button>();
				button.interactable = false;
			}
		}
		
		private void findActiveIndex(string searchName)
		{
			for(int i=0; i<playersNames.Count; ++i)
			{
				if (playersNames[i] == searchName)
				{
					setActiveIndex(i);
					return;
				}
			}
			
			setActiveIndex(playersNames.Count);
		} 
		
		private void setActiveIndex(int index)
		{
			activeIndex = index;
			
			if(index < textFields.Count)
				border.transform.position = textFields[index].transform.position;
		}
		
		/// <summary>
		/// Rewrites the keys and labels from playersNames and clears the remaining ones. textFields
		/// must have at least as many entries as there are players.
		/// </summary>
		private void fillPlayersName()
		{
			for(int i=0; i<playersNames.Count; ++i)
			{
				PlayerPrefs.DeleteKey(key+i);
				textFields[i].text = playersNames[i];
				PlayerPrefs.SetString(key+i, playersNames[i]);
			}
			
			for(int i=playersNames.Count; i<textFields.Count; ++i)
			{
				PlayerPrefs.DeleteKey(key+i);
				textFields[i].text = "";
			}
			
			PlayerPrefs.Save();
		}
		
		
		void OnMouseDown()
		{
			if(deletePanel.activeSelf)
				return;
			
			if(createPanel.activeSelf)
				return;
			
			if(mesagePanel.activeSelf)
				return;
			
			
			Vector3 point = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			
			// The fields are treated as two columns, with the second half of the list on the
			// right, and x lies halfway between the first field of each column. A click on the
			// right starts the search at Count/2, and a row matches when it is within epsilon on
			// Y.
			float x = (textFields[0].transform.position.x + textFields[textFields.Count/2].transform.position.x)/2;
			
			int start_index = (point.x < x) ? 0 : (textFields.Count/2);
			
			for(int i=start_index; i < playersNames.Count; ++i)
			{
				
				if(Math.Abs(textFields[i].transform.position.y-point.y) < epsilon)
				{
					setActiveIndex(i);
					break;
				}		
			}
		}
		
        public void activateCreatePanel(bool isActivate)
        {
			createPanel.SetActive(isActivate);

			if (isActivate)
            {
				inputField.text = "";
				// reset focuse on inputText
				inputField.ActivateInputField();
                // With no players, cancel is disabled and Esc is ignored, so the user has to
                // create a player.
                createPanelCanselButton.interactable = playersNames.Count > 0;

                if (playersNames.Count <= 0)
                    main.isIgnorEsc = true;

				OnTextChange();
			}
			else{
				main.isIgnorEsc = false;
			}
        }
		
		public void OnTextChange()
		{			
			// OK stays disabled for an empty name or for one that matches an existing name,
			// ignoring case.
			createPanelOkButton.interactable = inputField.text.Length > 0;
			for (int i = 0; i < playersNames.Count; i++)
			{
				if (playersNames[i].ToLower() == inputField.text.ToLower())
				{
					createPanelOkButton.interactable = false;
				}
			}
		}
		
		public void createNewPlayer()
		{			
			string newPlayerName = inputField.text;
			
			if (newPlayerName == "")
			    return;
			
			foreach (string name in playersNames)
			{
			    if (name == newPlayerName)
			        return;
			}
			
			if (playersNames.Count < maxPlayerCount)
			{
				// The index is set before Add, so it points at the new entry.
				setActiveIndex(playersNames.Count);
				playersNames.Add(newPlayerName);
				fillPlayersName();
                // create new user
                CProfileManager.Instance.createProfile(newPlayerName);
                // mark this profile as "Just Created" profile
                CProfileManager.Instance.current_profile.setProperty("just_created_profile", 1);
                CProfileManager.Instance.saveProfile();
				PlayerPrefs.SetString( "last_player_name", newPlayerName );
                // start this profile
                selectActivePlayer(false);

				if (playersNames.Count >= maxPlayerCount)
				{
					GameObject go =  CommonIncludes.getChildGameObject(gameObject,"create_button");
					Button button = go.GetComponent<Button>();
					button.interactable = false;
				}
			}
			
			activateCreatePanel(false);
			inputField.text = "";
		}
		
        public void activateDeletePanel(bool isActivate)
        {
            deletePanel.SetActive(isActivate);
        }
        
		public void deleteActivePlayer()
		{
			if (activeIndex >= playersNames.Count)
				return;
			
			string name = playersNames[activeIndex];
			playersNames.RemoveAt(activeIndex);
			
			// Removing the last entry moves the selection back by one; otherwise the next player
			// slides into the same index.
			if(activeIndex >= playersNames.Count && activeIndex > 0)
				setActiveIndex(activeIndex-1);
				
			fillPlayersName();
            activateDeletePanel(false);
            // remove phisic user
            CProfileManager.Instance.deleteProfile(name);

            if (playersNames.Count <= 0)
            {
                activateCreatePanel(true);
            }
            else
            {
                // start another profile
                selectActivePlayer(false);
            }
			
			if (playersNames.Count < maxPlayerCount)
			{
				GameObject go = CommonIncludes.getChildGameObject(gameObject,"create_button");
				Button button =  go.GetComponent<Button>();
				button.interactable = true;
			}
		}
		
        public void selectActivePlayer(bool need_close_panel = true)
        {
            if (activeIndex >= playersNames.Count)
                return;

            string name = playersNames[activeIndex];
            // do not change Difficulty level!!!
			bool isLoad = safetyLoadProfile(name, 0);
			if (isLoad)
			{
                CUserProfile profile = CProfileManager.Instance.current_profile;
                // get difficult 0
                if (profile.getProperty("this_active_profile_difficulty") == 0 && profile.getProperty("just_created_profile") == 0)
                {
					if (safetyLoadProfile(name, 1))
					{
	                    profile = CProfileManager.Instance.current_profile;

                        PlayerPrefs.SetInt("last_player_Difficulty", 1);
						setActivModeButtons(1);

						// save active profile difficulty
	                    CProfileManager.Instance.saveProfile();																		
					}									
                }
                else
                {
					PlayerPrefs.SetInt("last_player_Difficulty", 0);
					setActivModeButtons(0);

					profile.setProperty("just_created_profile", 0);
					profile.setProperty("this_active_profile_difficulty", 1);
					
					CProfileManager.Instance.saveProfile();
                }               
			}

            if (need_close_panel)  main.hideCurrentPanel();
            reloadPlayerName();
        }
        public void closePanel()
        {
            main.hideCurrentPanel();
        }
		
        public void activateMessagePanel(string mesage)
        {
            mesagePanel.SetActive(true);
			messageField.text = TextReplaceController.instance.getTextByKey(mesage);
		}
		
		private bool tryLoadProfile(string name, int difficulty)
		{
			READ_PROFILE_RESULT _result = CProfileManager.Instance.loadProfile(name, difficulty);

			// A missing file or a hash mismatch deletes the profile, removes the player from the
			// list, shows the error message and forgets the last player name. deleteActivePlayer
			// then either opens the create panel or loads the next remaining player. Any other
			// result counts as loaded and is remembered in PlayerPrefs.
			switch(_result)
			{
				case READ_PROFILE_RESULT.FILE_NOT_FOUND:
				case READ_PROFILE_RESULT.HASH_DOES_NOT_MATCH:					
					CProfileManager.Instance.deleteProfile(name);
					findActiveIndex(name);
					deleteActivePlayer();
                    activateMessagePanel("ErrorSaveGameMessage");
					//reset process
					PlayerPrefs.DeleteKey( "last_player_name" );
					return false;
				
				default:			
						CProfileManager.Instance.saveProfile();
						PlayerPrefs.SetString("last_player_name", name);
						PlayerPrefs.SetInt("last_player_Difficulty", difficulty);
						return true;
			}
			
			
		}

		bool flagNotReSetDifficulty = false;
		private void setActivModeButtons(int index)
		{
			// Setting isOn can fire the toggles' change events; while this flag is set,
			// reSetDifficulty returns at once.
			flagNotReSetDifficulty = true;
			for(int i = 0; i < modeButtons.Count; i++)
			{
				modeButtons[i].isOn = (index == i);
			}
			flagNotReSetDifficulty = false;
		}

		public void reSetDifficulty(int difficulty)
		{
			if(flagNotReSetDifficulty)
				return;

			// Switches the current player to the same name at another difficulty. The old file is
			// unmarked and saved, and the new one is marked active. Cursor, hint and volume
			// settings are copied across so they stay the same after the switch.
			CUserProfile prevProfile = CProfileManager.Instance.current_profile;
			string profileName 		 = PlayerPrefs.GetString("last_player_name");
			
			prevProfile.setProperty("this_active_profile_difficulty", 0);
			
			
			CProfileManager.Instance.saveProfile();
			
			safetyLoadProfile(profileName, difficulty);
			
			CUserProfile   profile = CProfileManager.Instance.current_profile;
			profile.setProperty("this_active_profile_difficulty", 1);
			
			profile.isSystemCursor 		 = prevProfile.isSystemCursor;
			profile.isShowHint 			 = prevProfile.isShowHint;
			profile.music_volume 		 = prevProfile.music_volume;
			profile.sound_volume 		 = prevProfile.sound_volume;
			CSoundManager.setVolume( profile.music_volume, profile.sound_volume );
			CProfileManager.Instance.saveProfile();
		}
    }
}
