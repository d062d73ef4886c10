/*
 * Drives the main menu scene. It checks localized texts after each load, opening panels and
 * closing them with Escape, the first-play game-mode choice and the collection button.
 * menuWithPlayer loads the menu, creates player Bob through MenuSteps and presses Escape once.
 */
using game;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.MenuSteps;

namespace Game.Tests
{
	public class MenuTests : GameTest
	{
		const string Main = "Canvas/main_panel";

		void menuWithPlayer()
		{
			load("MainMenuScene");
			createPlayer("Bob");
			Engine.Key(KeyCode.Escape);
		}

		[Fact]
		public void TextsAreReplacedAfterEveryLoad()
		{
			load("MainMenuScene");
			Assert.Equal("Play", text(Main + "/play_button/Text"));
			createPlayer("Bob");
			Assert.Equal("Welcome, Bob!", text(Main + "/player_button/Text"));
			// Reloading the scene must put the replaced text back on the play button.
			load("MainMenuScene");
			Assert.Equal("Play", text(Main + "/play_button/Text"));
			Engine.Key(KeyCode.Escape);
			Assert.Equal("Do you really want to quit?", text("Canvas/quit_panel/text"));
			// getTextWithParameter joins the looked-up text and the parameter with a space; an
			// unknown key comes back as the key alone, without the parameter.
			Assert.Equal("Level 7 (A)", TextReplaceController.instance.getTextWithParameter("Level", "7 (A)"));
			Assert.Equal("no_such_key", TextReplaceController.instance.getTextWithParameter("no_such_key", 1));
		}

		[Fact]
		public void PanelsOpenAndEscapeClosesTheCurrentOne()
		{
			menuWithPlayer();
			Engine.Click(find(Main + "/settings_button"));
			Engine.Click(find("Canvas/settings_panel/credits_button"));
			find("Canvas/credits_panel");
			// Each Escape closes only the top panel, credits first and then settings.
			Engine.Key(KeyCode.Escape);
			Assert.Null(at("Canvas/credits_panel"));
			Engine.Key(KeyCode.Escape);
			Assert.Null(at("Canvas/settings_panel"));

			Engine.Click(find(Main + "/extras_button"));
			Engine.Click(find("Canvas/extras_panel/music_button"));
			find("Canvas/download_music_panel");
			Engine.Click(find("Canvas/download_music_panel/back_button"));
			Assert.Null(at("Canvas/download_music_panel"));
			Engine.Key(KeyCode.Escape);
			Assert.Null(at("Canvas/extras_panel"));

			// With no panel left open, Escape opens the quit panel.
			Engine.Key(KeyCode.Escape);
			find("Canvas/quit_panel");
			Engine.Click(find("Canvas/quit_panel/no_button"));
			Assert.Null(at("Canvas/quit_panel"));
			Engine.Click(find(Main + "/quit_button"));
			// The quit button only opens the panel; QuitRequested becomes true only after yes.
			Assert.False(Engine.QuitRequested);
			Engine.Click(find("Canvas/quit_panel/yes_button"));
			Assert.True(Engine.QuitRequested);
		}

		[Fact]
		public void FirstPlayShowsGameModesThenLaterPlaysGoToTheMap()
		{
			const string Modes = "Canvas/game_mode_panel";
			menuWithPlayer();
			Engine.Click(find(Main + "/play_button"));
			// On first play, choosing a mode keeps the menu loaded and locks that button; continue
			// then heads for the map through LoadingScene.
			Engine.Click(find(Modes + "/default_buttons/top_button/standard_button"));
			Assert.Equal("MainMenuScene", Application.loadedLevelName);
			Assert.False(find(Modes + "/default_buttons/top_button/standard_button").GetComponent<Button>().interactable);
			Engine.Click(find(Modes + "/continue_button"));
			Assert.Equal("LoadingScene", Application.loadedLevelName);
			Assert.Equal("MapScene", CSceneManager.Instance.next_scene);

			// After the first play, the continue button is gone and the mode button loads level 1
			// through LoadingScene.
			load("MainMenuScene");
			Engine.Click(find(Main + "/play_button"));
			Assert.Null(at(Modes + "/continue_button"));
			Engine.Click(find(Modes + "/default_buttons/top_button/standard_button"));
			Assert.Equal("LoadingScene", Application.loadedLevelName);
			Assert.Equal(1, CGameController.Instance.current_level);
		}

		[Fact]
		public void CollectionOpensAfterTheLevel42Medal()
		{
			menuWithPlayer();
			Assert.Null(at(Main + "/CollectionPanel"));
			// Without collector mode the collection panel is absent; with it, and without the
			// level42 medal, the button opens a closing panel that Escape dismisses.
			CGameController.Instance.COLLECTOR_MODE = true;
			load("MainMenuScene");
			CProfileManager.Instance.current_profile.setProperty("first_play_press", 1);
			Engine.Click(find(Main + "/CollectionPanel/collection_button"));
			find("Canvas/collection_close_panel");
			Engine.Key(KeyCode.Escape);
			Assert.Null(at("Canvas/collection_close_panel"));

			CProfileManager.Instance.current_profile.setProperty("level42_medal", 1);
			// With the level42 medal, the button goes to the map at level 1001.
			Engine.Click(find(Main + "/CollectionPanel/collection_button"));
			Assert.Equal("MapScene", CSceneManager.Instance.next_scene);
			Assert.Equal(1001, CGameController.Instance.current_level);
		}
	}
}
