/*
 * Binds the settings panel controls to the current profile. loadSettings copies profile values
 * into the controls each time the panel is enabled; applySettings writes them back and pushes
 * volume and cursor choices to the sound manager and game controller; saveSettings persists the
 * profile. The full-screen toggle is kept in step with CScreenResolutionController. The isLoaded
 * and isChangeVideoMode flags stop changes made from code from being applied back as user edits.
 */
using UnityEngine;
using UnityEngine.UI;

namespace game
{
	public class SettingsPanelControl : MonoBehaviour
	{
		public Slider soundSlider;                  //Громкость звука
		public Slider misucSlider;                  //Громкость музыки
		public Toggle cursorButton;
        public Toggle full_screen_button;
        public Toggle hints_button;
		public GameObject warningPanel;

		/// <summary>
		/// False while loadSettings is filling the controls. Setting a Slider value or Toggle isOn
		/// raises its change event, and applySettings ignores calls during that time.
		/// </summary>
		private bool isLoaded;
        /// <summary>
        /// Guard for changeVideoMode. It is false while the full-screen toggle is being set from
        /// code or a mode change is in progress.
        /// </summary>
        private bool isChangeVideoMode;

		void Start()
		{
            // The guard is lowered while the toggle takes the real screen state, then raised so
            // later user changes are applied.
            isChangeVideoMode = false;
            full_screen_button.isOn = CScreenResolutionController.Instance.IsFullScreen;
			isChangeVideoMode = true;
		}		

		void OnEnable()
		{
			loadSettings();			
		}

        void Update()
        {
            // Polls every frame so the toggle follows full-screen changes made outside this panel.
            if (!isChangeVideoMode)
            {
                return;
            }
            if (CScreenResolutionController.Instance.IsFullScreen != full_screen_button.isOn )
            {
                full_screen_button.isOn = CScreenResolutionController.Instance.IsFullScreen;                
            }
		}
        
		//На случай если загрузка настроек производится в том же кадре, что и сстановка их 
		public void loadSettings()
		{	
			// Reloaded on each OnEnable, so reopening the panel drops values that were changed but
			// never applied.
			CUserProfile tmp_profile = CProfileManager.Instance.current_profile;

			isLoaded = false;
			#region Settings
			soundSlider.value = tmp_profile.sound_volume;	
			misucSlider.value = tmp_profile.music_volume;
			cursorButton.isOn = tmp_profile.isSystemCursor;
            hints_button.isOn = tmp_profile.isShowHint;
			#endregion
			isLoaded = true;
		}

		//Изменить настройки игры
		public void applySettings()
		{
			// Skips calls raised by loadSettings before all controls hold profile values.
			if (!isLoaded)
				return;
            CUserProfile tmp_profile = CProfileManager.Instance.current_profile;
            tmp_profile.music_volume = misucSlider.value;
            tmp_profile.sound_volume = soundSlider.value;
            tmp_profile.isSystemCursor = cursorButton.isOn;
		    tmp_profile.isShowHint = hints_button.isOn;
            
			CSoundManager.Instance.setMusicVolume(misucSlider.value);
			CSoundManager.Instance.setSoundVolume(soundSlider.value);			
			CGameController.Instance.setSystemCursor(cursorButton.isOn);

		    // Turning hints off also hides every hint currently found. Turning them on only
		    // updates the flag.
		    if (!tmp_profile.isShowHint)
		    {
                allHintOff();
		    }
		}
        
		//Прослушать пример звучания
		public void playExampleSound()
		{
			// Plays the sample at the current sound slider level, and only when it is not already
			// playing, so repeated calls do not restart it.
			if (! gameObject.GetComponent<AudioSource>().isPlaying)
			{
				gameObject.GetComponent<AudioSource>().volume = soundSlider.value;
				gameObject.GetComponent<AudioSource>().Play();
			}
		}

		public void saveSettings()
		{
			// Settings changed through applySettings reach storage only through this call.
			CProfileManager.Instance.saveProfile();
		}

	    public void changeVideoMode()
	    {
	        // Returns early on re-entry. Setting isOn below can raise the toggle's change event
	        // again while the guard is down.
	        if (!isChangeVideoMode)
                return;
	        isChangeVideoMode = false;
	        CScreenResolutionController resolution_controller = CScreenResolutionController.Instance;
            // When windowed mode is unavailable, a warning is shown and the toggle is forced back
            // to full screen instead of changing the mode.
            if (resolution_controller.IsFailWindowed)
            {
                warningPanel.SetActive(true);                    
                full_screen_button.isOn = true;                
            }
	        else
	        {
            resolution_controller.IsFullScreen = full_screen_button.isOn;
	        }
	        isChangeVideoMode = true;
	    }

        private void allHintOff()
        {
            // FindObjectsOfType returns only active objects, so hints that are inactive at this
            // moment are not switched off.
            CTutorialHint[] hints = FindObjectsOfType<CTutorialHint>();
            foreach (CTutorialHint hint in hints)
            {
                hint.HintOff();
            }
        }
	}
}
