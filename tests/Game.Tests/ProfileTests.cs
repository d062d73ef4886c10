/*
 * Drives the main menu's player panels to check creating, selecting and deleting profiles, the
 * name rules, the six-player cap and the saves kept per mode. Steps that should be written to disk
 * are checked after restart(). Save files are looked for under save_dir/profiles as
 * name_index.xml, and each test starts from load("MainMenuScene").
 */
using System.IO;
using game;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.MenuSteps;

namespace Game.Tests
{
	public class ProfileTests : GameTest
	{
		/// <summary>
		/// The create panel sits under the players panel, so its paths are built from Players.
		/// </summary>
		const string Create = Players + "/create_panel";

		static Button button(string path)
		{
			return at(path).GetComponent<Button>();
		}

		[Fact]
		public void FirstStartCreatesSelectsDeletesAndKeepsPlayers()
		{
			load("MainMenuScene");
			find(Create);
			// With no player yet, the create panel cannot be cancelled, and Escape neither closes
			// it nor opens the quit panel.
			Assert.False(button(Create + "/cancel_button").interactable);
			Engine.Key(KeyCode.Escape);
			find(Create);
			Assert.Null(at("Canvas/quit_panel"));

			// The list keeps the order of creation, while the last player created becomes the one
			// greeted on the main panel.
			createPlayer("Bob");
			createPlayer("Ann");
			Assert.Equal("Bob", text(Players + "/player1"));
			Assert.Equal("Ann", text(Players + "/player2"));
			Assert.Equal("Welcome, Ann!", text("Canvas/main_panel/player_button/Text"));

			Engine.Click(find(Players + "/player1"));
			Engine.Click(find(Players + "/ok_button"));
			Assert.Null(at(Players));
			Assert.Equal("Welcome, Bob!", text("Canvas/main_panel/player_button/Text"));

			Engine.Click(find("Canvas/main_panel/player_button"));
			// Deleting the current player moves Ann up to slot 1 and leaves slot 2 empty. Ann
			// becomes current and Bob's mode-0 save file is removed.
			Engine.Click(find(Players + "/delete_button"));
			Engine.Click(find(Players + "/delete_panel/yes_button"));
			Assert.Equal("Ann", text(Players + "/player1"));
			Assert.Equal("", text(Players + "/player2"));
			Assert.Equal("Welcome, Ann!", text("Canvas/main_panel/player_button/Text"));
			Assert.False(File.Exists(Path.Combine(save_dir, "profiles", "Bob_0.xml")));

			restart();
			Assert.Null(at(Players));
			Assert.Equal("Welcome, Ann!", text("Canvas/main_panel/player_button/Text"));
		}

		[Fact]
		public void HandEditedSaveIsFoundAtTheNextStart()
		{
			load("MainMenuScene");
			createPlayer("Bob");
			string save = Path.Combine(save_dir, "profiles", "Bob_0.xml");
			// An appended XML comment leaves the file well-formed, so the damage found at the next
			// start is not a matter of broken XML.
			File.AppendAllText(save, "<!-- edited -->");

			restart();
			Assert.Equal("The save of this player was damaged and has been removed.", text(Players + "/message_panel/text"));
			Assert.Equal("", text(Players + "/player1"));
			find(Create);
			Assert.False(File.Exists(save));
		}

		[Fact]
		public void DifficultySwitchCarriesSettingsAndMarksOneSaveActive()
		{
			load("MainMenuScene");
			createPlayer("Bob");
			// Set before the mode switch to check that settings carry over into the relaxed-mode
			// profile.
			CProfileManager.Instance.current_profile.music_volume = 0.25f;
			Toggle timed = find(Players + "/modes/mode0_toggle").GetComponent<Toggle>();
			Toggle relaxed = find(Players + "/modes/mode1_toggle").GetComponent<Toggle>();

			Engine.Click(relaxed.gameObject);
			CUserProfile profile = CProfileManager.Instance.current_profile;
			Assert.Equal(1, profile.getProperty("difficulty"));
			Assert.Equal(0.25f, profile.music_volume);
			Assert.True(relaxed.isOn);
			Assert.False(timed.isOn);

			// Bob now has one save per mode, and each records its own mode index in
			// this_active_profile_difficulty: 0 for the first, 1 for the second.
			Assert.Equal(READ_PROFILE_RESULT.READ_SUCCESS, CProfileManager.Instance.loadProfile("Bob", 0));
			Assert.Equal(0, CProfileManager.Instance.current_profile.getProperty("this_active_profile_difficulty"));
			CProfileManager.Instance.loadProfile("Bob", 1);
			Assert.Equal(1, CProfileManager.Instance.current_profile.getProperty("this_active_profile_difficulty"));

			restart();
			Engine.Click(find("Canvas/main_panel/player_button"));
			Assert.True(find(Players + "/modes/mode1_toggle").GetComponent<Toggle>().isOn);
			Assert.Equal(1, CProfileManager.Instance.current_profile.getProperty("difficulty"));
		}

		[Fact]
		public void NamesAreLettersAndDigitsAndDifferIgnoringCase()
		{
			load("MainMenuScene");
			InputField input = find(Create + "/name_input").GetComponent<InputField>();
			Assert.False(button(Create + "/ok_button").interactable);
			// Space, underscore and exclamation mark are dropped as typed, which leaves "Bob7".
			Engine.Type(input, "Bo b_!7");
			Assert.Equal("Bob7", input.text);
			Assert.True(button(Create + "/ok_button").interactable);
			Engine.Click(find(Create + "/ok_button"));

			Engine.Click(find(Players + "/create_button"));
			// This differs from "Bob7" only in case, so it counts as taken and the OK button stays
			// off.
			Engine.Type(input, "BOB7");
			Assert.False(button(Create + "/ok_button").interactable);
		}

		[Fact]
		public void SixPlayersAtMost()
		{
			load("MainMenuScene");
			for (int i = 1; i <= 6; i++) {
				createPlayer("P" + i);
			}
			Assert.Equal("P6", text(Players + "/player6"));
			// The create button is disabled at six players and stays so after restart; it comes
			// back once one player is deleted.
			Assert.False(button(Players + "/create_button").interactable);

			restart();
			Engine.Click(find("Canvas/main_panel/player_button"));
			Assert.False(button(Players + "/create_button").interactable);
			Engine.Click(find(Players + "/delete_button"));
			Engine.Click(find(Players + "/delete_panel/yes_button"));
			Assert.True(button(Players + "/create_button").interactable);
		}
	}
}
