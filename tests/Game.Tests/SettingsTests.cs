/*
 * Checks that the settings panel's controls take effect at once, are saved to the profile on OK
 * and come back after a restart. It also checks that leaving full screen is refused with a warning
 * when no window size fits.
 */
using game;
using Scenes;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.MenuSteps;

namespace Game.Tests
{
	public class SettingsTests : GameTest
	{
		const string Settings = "Canvas/settings_panel";

		void openSettings()
		{
			load("MainMenuScene");
			createPlayer("Bob");
			Engine.Key(KeyCode.Escape);
			Engine.Click(find("Canvas/main_panel/settings_button"));
		}

		[Fact]
		public void SettingsLoadApplyAndSave()
		{
			load("MainMenuScene");
			createPlayer("Bob");
			CProfileManager.Instance.current_profile.music_volume = 0.5f;
			Engine.Key(KeyCode.Escape);
			// A live tutorial hint is added so the hints toggle's effect on it can be seen.
			GameObject hint = Build.add<CTutorialHint>("hint").gameObject;
			Engine.Click(find("Canvas/main_panel/settings_button"));
			Slider sound = find(Settings + "/sound_slider").GetComponent<Slider>();
			Assert.Equal(0.5f, find(Settings + "/music_slider").GetComponent<Slider>().value);
			Assert.Equal(1f, sound.value);

			sound.value = 0.3f;
			// Moving the slider changes the sound manager's volume at once and starts the panel's
			// AudioSource.
			Assert.Equal(0.3f, CSoundManager.Instance.sound_volume);
			Assert.True(find(Settings).GetComponent<AudioSource>().isPlaying);
			Assert.Equal("game_cursor", Cursor.current.name);
			Engine.Click(find(Settings + "/cursor_toggle"));
			// Turning on the system cursor clears the custom game_cursor.
			Assert.Null(Cursor.current);
			Engine.Click(find(Settings + "/hints_toggle"));
			Assert.False(hint.activeSelf);
			Engine.Click(find(Settings + "/full_screen_toggle"));
			Engine.Click(find(Settings + "/ok_button"));
			Assert.Null(at(Settings));

			restart();
			CUserProfile profile = CProfileManager.Instance.current_profile;
			Assert.Equal(0.3f, profile.sound_volume);
			Assert.True(profile.isSystemCursor);
			Assert.False(profile.isShowHint);
			Assert.Null(Cursor.current);
			Engine.Click(find("Canvas/main_panel/settings_button"));
			Engine.Frame();
			Assert.True(find(Settings + "/full_screen_toggle").GetComponent<Toggle>().isOn);
		}

		[Fact]
		public void FullScreenToggleWarnsWhenNoWindowFits()
		{
			openSettings();
			Toggle full = find(Settings + "/full_screen_toggle").GetComponent<Toggle>();
			Assert.False(full.isOn);
			Engine.Click(full.gameObject);
			Assert.True(Screen.fullScreen);

			// A window width of 1920 leaves no window that fits. The click to leave full screen
			// shows the warning and keeps both the toggle and the screen in full screen.
			CScreenResolutionController.Instance.window_width = 1920;
			Engine.Click(full.gameObject);
			find(Settings + "/warning_panel");
			Assert.True(full.isOn);
			Assert.True(Screen.fullScreen);
			Engine.Click(find(Settings + "/warning_panel/ok_button"));
			Assert.Null(at(Settings + "/warning_panel"));
		}
	}
}
