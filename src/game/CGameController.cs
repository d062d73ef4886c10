/*
 * Holds game-wide flags and cursor textures behind a single instance that lasts across scenes, and
 * switches between the system cursor and the game's cursors. Awake keeps the first instance. In
 * app store mode it also sets the collector and demo flags from decrypted PlayerPrefs values tied
 * to this device. setCursor does nothing while the system cursor is selected.
 */
using UnityEngine;

namespace game
{
		public class CGameController : MonoBehaviour
		{
				public static CGameController Instance;

				public bool BIG_FISH_MODE = true;
				public bool PELLARA_MODE = false;
				public int current_level = 0;

				public bool GAME_PLAY_CHEATS;
                public bool EXIT_SURVEY_MESSAGE;
                public bool DEMO_BUILD = false;
                public bool COLLECTOR_MODE = false;

				public bool APP_STORE_MODE = false;

				//languages
				public string language = "en";

				//cursors
				public Texture2D game_cursor;
				public Texture2D hit_cursor;
				public Texture2D finger_cursor;
				public Texture2D build_cursor;
				public Texture2D attack_cursor;
				public Texture2D heal_cursor;
        public bool system_cursor { get; private set; }

        void Awake ()
				{
						if (Instance == null) {
								DontDestroyOnLoad (this.gameObject);
								Instance = this;

								if(APP_STORE_MODE){
									// The flag is set only when the decrypted stored string equals
									// the prefix followed by this device's unique identifier, so a
									// value stored on another device does not match.
									// CProfileManager.Instance must already exist when
									// APP_STORE_MODE is on.
									if(CProfileManager.Instance.Decrypt(PlayerPrefs.GetString("CE_enable")) == "CE_enable_" + SystemInfo.deviceUniqueIdentifier){
										COLLECTOR_MODE = true;
									}
									else{
										COLLECTOR_MODE = false;
									}

									if(CProfileManager.Instance.Decrypt(PlayerPrefs.GetString("SE_enable")) == "SE_enable_" + SystemInfo.deviceUniqueIdentifier){
										DEMO_BUILD = false;
									}
									else{
										// Demo mode stays on unless a matching SE_enable value is
										// present.
										DEMO_BUILD = true;
									}


								}

						} else if (Instance != this) {
								Destroy (this.gameObject);
						}
		       return;
		}

    void OnEnable() {
        Application.runInBackground = false;
        // Each enable clears the system-cursor choice, so setCursor applies textures again until
        // setSystemCursor(true) is called.
        system_cursor = false;
    }

    public void setSystemCursor(bool b){
        system_cursor = b;
        if(b){
            // Passing a null texture restores the platform's default cursor.
            Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
        } else {
            setCursor(CURSOR_TYPE.GAME_CURSOR);
        }
    }

    public void setCursor(CURSOR_TYPE _type ) {
        if(system_cursor){
            return;
        }
		switch (_type) {
				case CURSOR_TYPE.GAME_CURSOR:
						Cursor.SetCursor (game_cursor, Vector2.zero, CursorMode.Auto);
						break;

				case CURSOR_TYPE.ATTACK_CURSOR:
						Cursor.SetCursor (attack_cursor, Vector2.zero, CursorMode.Auto);
						break;

				case CURSOR_TYPE.BUILD_CURSOR:
						Cursor.SetCursor (build_cursor, Vector2.zero, CursorMode.Auto);
						break;

				case CURSOR_TYPE.FINGER_CURSOR:
						Cursor.SetCursor (finger_cursor, Vector2.zero, CursorMode.Auto);
						break;

				case CURSOR_TYPE.HEAL_CURSOR:
						Cursor.SetCursor (heal_cursor, Vector2.zero, CursorMode.Auto);
						break;

				case CURSOR_TYPE.HIT_CURSOR:
						Cursor.SetCursor (hit_cursor, Vector2.zero, CursorMode.Auto);
						break;

				default:
						break;
		}
    }
}
}
