/*
 * Drives the in-game menu of level1 and level2. Escape opens it and stops time, the simple panel
 * confirms a restart or leaving, the result panel's continue button picks the next scene, and
 * cheat keys act only when GAME_PLAY_CHEATS is set. finishWithCheat reloads level1 with cheats on
 * and presses keypad Enter to reach the result panel. continueTo clicks continue and runs frames
 * until the named scene is loaded.
 */
using game;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class LevelMenuTests : LevelTest
	{
		const string menu = "level_ui/in_game_menu/";

		void finishWithCheat()
		{
			// The flag is set before the level loads, and the cheat-key test shows the keys do
			// nothing without it.
			CGameController.Instance.GAME_PLAY_CHEATS = true;
			load("level1");
			// With cheats on, keypad Enter ends the level, and frames run until the result panel
			// shows.
			Engine.Key(KeyCode.KeypadEnter);
			waitFor(() => shown("level_ui/level_result_panel"));
		}

		void continueTo(string scene)
		{
			click("level_ui/level_result_panel/continue_button");
			waitFor(() => Application.loadedLevelName == scene);
		}

		[Fact]
		public void EscapePausesTimeAndSoundsAndResumeGoesOn()
		{
			startLevel();
			click("tree1");
			AudioSource chop = find("tree1").GetComponent<AudioSource>();
			waitFor(() => chop.isPlaying);
			Engine.Key(KeyCode.Escape);
			Assert.True(shown("level_ui/in_game_menu"));
			Assert.Equal(0, Time.timeScale);
			Assert.False(chop.isPlaying);
			string repute = text("level_ui/top/repute_text");
			// Five seconds at a time scale of 0 must leave repute unchanged.
			Engine.Run(5);
			Assert.Equal(repute, text("level_ui/top/repute_text"));

			click(menu + "buttons/resume_button");
			Assert.False(shown("level_ui/in_game_menu"));
			Assert.Equal(1, Time.timeScale);
			Assert.True(chop.isPlaying);
		}

		[Fact]
		public void SimplePanelRestartsTheLevelOrLeavesToItsScene()
		{
			startLevel();
			click("crystal_rock");
			// The crystal rock costs 20 food (50 down to 30), which the restart must undo.
			Assert.Equal("30", text("level_ui/top/food_text"));
			Engine.Key(KeyCode.Escape);
			click(menu + "buttons/restart_button");
			Assert.Equal("Restart the level?", text(menu + "simple_panel/title"));
			click(menu + "simple_panel/yes_button");
			// A restart passes through LoadingScene before level1 loads again; the extra frame
			// lets the level fill in its texts.
			waitFor(() => Application.loadedLevelName == "LoadingScene");
			waitFor(() => Application.loadedLevelName == "level1");
			Engine.Frame();
			Assert.Equal("50", text("level_ui/top/food_text"));

			Engine.Key(KeyCode.Escape);
			click(menu + "buttons/map_button");
			Assert.Equal("Leave to the map?", text(menu + "simple_panel/title"));
			click(menu + "simple_panel/no_button");
			Assert.False(shown(menu + "simple_panel"));
			click(menu + "buttons/map_button");
			click(menu + "simple_panel/yes_button");
			waitFor(() => Application.loadedLevelName == "MapScene");
		}

		[Fact]
		public void ContinueGoesToTheNextCartoonTheMapOrTheNagScreen()
		{
			startLevel();
			playToEnd();
			continueTo("cartoon1");

			finishWithCheat();
			// With no next cartoon set, continue goes to the map.
			CLevelConfig.Instance.next_cartoon = string.Empty;
			continueTo("MapScene");

			finishWithCheat();
			// In a demo build at level 13, continue shows the nag screen instead.
			CGameController.Instance.DEMO_BUILD = true;
			CGameController.Instance.current_level = 13;
			continueTo("NagScreen");
		}

		[Fact]
		public void TheCollectorsGuideButtonOpensTheGuideOnTheLevel()
		{
			WeatherTests.startLevel2();
			Engine.Key(KeyCode.Escape);
			// Without collector mode the guide button is not shown in the menu.
			Assert.False(shown(menu + "buttons/guide_button"));

			CGameController.Instance.COLLECTOR_MODE = true;
			load("level2");
			Engine.Key(KeyCode.Escape);
			click(menu + "buttons/guide_button");
			Assert.Equal("Gather 150 wood\nConstruct 2 buildings\n", text(menu + "guide_panel/scroll_strings/tasks_text"));
			click(menu + "guide_panel/close_button");
			Assert.False(shown(menu + "guide_panel"));
			Assert.True(shown(menu + "buttons"));
		}

		[Fact]
		public void CheatKeysWorkOnlyWithTheFlag()
		{
			startLevel();
			// Without the flag, Alpha1 leaves food at 50; with it, Alpha1 brings food to 100 and
			// Alpha5 puts one item in the first slot.
			Engine.Key(KeyCode.Alpha1);
			Assert.Equal("50", text("level_ui/top/food_text"));
			CGameController.Instance.GAME_PLAY_CHEATS = true;
			load("level1");
			Engine.Key(KeyCode.Alpha1);
			Assert.Equal("100", text("level_ui/top/food_text"));
			Engine.Key(KeyCode.Alpha5);
			Assert.Equal("1", text("level_ui/inventory/cell0/text"));
		}
	}
}
