// Stand-in for the MainMenuScene scene file: the menu panels of CMainMenuScene, the player list of NewPlayerControl and
// the settings of SettingsPanelControl, wired as the editor would.
using System.Collections.Generic;
using game;
using UnityEngine;
using UnityEngine.UI;

namespace Scenes
{
	public static class MainMenuScene
	{
		public static void build()
		{
			Persistent.build();
			Build.camera();
			Transform canvas = Build.canvas().transform;
			CMainMenuScene menu = Build.add<CMainMenuScene>("CMainMenuScene");

			// The main panel; its buttons open the panels built below. CMainMenuScene.Start finds CollectionPanel, so it
			// starts active.
			Transform main = Build.ui("main_panel", canvas).transform;
			Build.button("play_button", main, () => menu.showPanel(menu.game_mode_panel), "%MainMenu_Play%");
			Transform collection = Build.ui("CollectionPanel", main).transform;
			Build.button("collection_button", collection, menu.moveToMapSceneCollection, "%MainMenu_Collection%");
			Build.button("settings_button", main, () => menu.showPanel(menu.settings_panel), "%MainMenu_Settings%");
			Build.button("awards_button", main, () => menu.showPanel(menu.awards_panel), "%MainMenu_Awards%");
			Build.button("extras_button", main, () => menu.showPanel(menu.extras_panel), "%MainMenu_Extras%");
			Build.button("quit_button", main, () => menu.showPanel(menu.quit_panel), "%MainMenu_Quit%");
			Button player_button = Build.button("player_button", main, () => menu.showPanel(menu.new_player_panel), "%MainMenu_WelcomeTxt%");
			Text welcome = player_button.GetComponentInChildren<Text>();
			menu.playerName = welcome;

			menu.quit_panel = panel("quit_panel", canvas, "%Quit_Question%");
			Build.button("yes_button", menu.quit_panel.transform, menu.quitGame, "%Yes%");
			Build.button("no_button", menu.quit_panel.transform, menu.hideCurrentPanel, "%No%");

			// Play opens the game modes; their top buttons are what isMapPresetGood disables on a profile's first play.
			menu.game_mode_panel = panel("game_mode_panel", canvas, "%GameMode_Text%");
			Transform modes = Build.ui("default_buttons", menu.game_mode_panel.transform).transform;
			Transform top = Build.ui("top_button", modes).transform;
			Build.button("standard_button", top, menu.moveToMapSceneStandart, "%GameMode_Standard%");
			Build.button("back_button", modes, menu.hideCurrentPanel, "%Back%");
			Build.button("continue_button", menu.game_mode_panel.transform, menu.hideCurrentPanel, "%Continue%").gameObject.SetActive(false);

			menu.settings_panel = settings(canvas, menu);
			menu.credits_panel = panel("credits_panel", canvas, "%Credits_Text%");
			Build.button("back_button", menu.credits_panel.transform, menu.hideCurrentPanel, "%Back%");
			menu.awards_panel = panel("awards_panel", canvas, "%Awards_Title%");
			Build.button("back_button", menu.awards_panel.transform, menu.hideCurrentPanel, "%Back%");

			menu.extras_panel = panel("extras_panel", canvas, "%Extras_Title%");
			menu.puzzle_panel = PuzzlePanel.build(canvas);
			menu.guide_panel = GuidePanel.build(canvas, menu.hideCurrentPanel);
			menu.download_music_panel = panel("download_music_panel", canvas, "%Extras_MusicText%");
			Build.button("back_button", menu.download_music_panel.transform, menu.hideCurrentPanel, "%Back%");
			menu.download_image_panel = panel("download_image_panel", canvas, "%Extras_ImagesText%");
			Build.button("back_button", menu.download_image_panel.transform, menu.hideCurrentPanel, "%Back%");
			Transform extras = menu.extras_panel.transform;
			Build.button("puzzle_button", extras, () => menu.showPanel(menu.puzzle_panel), "%Extras_Puzzle%");
			Build.button("guide_button", extras, () => menu.showPanel(menu.guide_panel), "%Extras_Guide%");
			Build.button("music_button", extras, () => menu.showPanel(menu.download_music_panel), "%Extras_Music%");
			Build.button("images_button", extras, () => menu.showPanel(menu.download_image_panel), "%Extras_Images%");
			Build.button("cartoon_button", extras, menu.moveToAllCartoonScene, "%Extras_Cartoon%");
			Build.button("back_button", extras, menu.hideCurrentPanel, "%Back%");

			menu.collection_close_panel = panel("collection_close_panel", canvas, "%CollectionClosed%");
			Build.button("ok_button", menu.collection_close_panel.transform, menu.hideCurrentPanel, "%Ok%");

			menu.new_player_panel = players(canvas, menu, welcome);
			Scenery.menu(canvas);
		}

		static GameObject panel(string name, Transform parent, string text, bool active = false)
		{
			GameObject go = Build.ui(name, parent, active);
			Build.text("text", go.transform, text);
			return go;
		}

		static GameObject settings(Transform canvas, CMainMenuScene menu)
		{
			GameObject go = panel("settings_panel", canvas, "%Settings_Title%");
			Transform t = go.transform;
			AudioSource sample = go.AddComponent<AudioSource>();
			sample.clip = Resources.Load<AudioClip>("Sounds/click");
			SettingsPanelControl control = go.AddComponent<SettingsPanelControl>();

			control.soundSlider = labelled(Build.slider("sound_slider", t, 1), "%Settings_Sound%");
			control.soundSlider.onValueChanged.AddListener(v => control.applySettings());
			control.soundSlider.onValueChanged.AddListener(v => control.playExampleSound());
			control.misucSlider = labelled(Build.slider("music_slider", t, 1), "%Settings_Music%");
			control.misucSlider.onValueChanged.AddListener(v => control.applySettings());
			control.cursorButton = labelled(Build.toggle("cursor_toggle", t, false, v => control.applySettings()), "%Settings_Cursor%");
			control.hints_button = labelled(Build.toggle("hints_toggle", t, true, v => control.applySettings()), "%Settings_Hints%");
			control.full_screen_button = labelled(Build.toggle("full_screen_toggle", t, false, v => control.changeVideoMode()), "%Settings_FullScreen%");

			Build.button("credits_button", t, () => menu.showPanel(menu.credits_panel), "%Settings_Credits%");
			Build.button("ok_button", t, () => { control.saveSettings(); menu.hideCurrentPanel(); }, "%Ok%");

			control.warningPanel = panel("warning_panel", t, "%Settings_WindowedWarning%");
			Build.button("ok_button", control.warningPanel.transform, () => control.warningPanel.SetActive(false), "%Ok%");
			return go;
		}

		static T labelled<T>(T c, string label) where T : Component
		{
			Build.text("label", c.transform, label);
			return c;
		}

		// The player list: two columns of three rows that a click on the panel's collider selects by height.
		static GameObject players(Transform canvas, CMainMenuScene menu, Text welcome)
		{
			GameObject go = panel("new_player_panel", canvas, "%NewPlayer_Title%", true);
			Transform t = go.transform;
			Build.collider(go, 8, 4);
			NewPlayerControl control = go.AddComponent<NewPlayerControl>();
			control.main = menu;
			control.playerNameOnButton = welcome;

			control.textFields = new List<Text>();
			for (int i = 0; i < 6; i++) {
				Text row = Build.text("player" + (i + 1), t);
				row.transform.position = new Vector3(i < 3 ? -2 : 2, 1 - i % 3, 0);
				control.textFields.Add(row);
			}
			control.border = Build.image("border", t);
			control.border.transform.position = control.textFields[0].transform.position;

			// The mode toggles form a group; each tells reSetDifficulty its difficulty on every change, as set in the editor.
			control.modeButtons = new List<Toggle>();
			ToggleGroup group = Build.ui("modes", t).AddComponent<ToggleGroup>();
			string[] modes = { "%Mode_Timed%", "%Mode_Relaxed%" };
			for (int i = 0; i < modes.Length; i++) {
				int difficulty = i;
				Toggle mode = labelled(Build.toggle("mode" + i + "_toggle", group.transform, i == 0), modes[i]);
				mode.group = group;
				mode.transform.position = new Vector3(-2 + 4 * i, 2, 0);
				mode.onValueChanged.AddListener(on => control.reSetDifficulty(difficulty));
				control.modeButtons.Add(mode);
			}

			Vector3 below = new Vector3(0, -2, 0);
			Build.button("create_button", t, () => control.activateCreatePanel(true), "%NewPlayer_Create%").transform.position = below;
			Build.button("delete_button", t, () => control.activateDeletePanel(true), "%NewPlayer_Delete%").transform.position = below;
			Build.button("ok_button", t, () => control.selectActivePlayer(true), "%NewPlayer_Select%").transform.position = below;
			Build.button("close_button", t, control.closePanel, "%Close%").transform.position = below;

			control.createPanel = panel("create_panel", t, "%NewPlayer_EnterName%");
			Transform create = control.createPanel.transform;
			control.inputField = Build.ui("name_input", create).AddComponent<InputField>();
			control.inputField.textComponent = Build.text("Text", control.inputField.transform);
			control.inputField.onValueChanged.AddListener(v => control.OnTextChange());
			control.createPanelOkButton = Build.button("ok_button", create, control.createNewPlayer, "%Ok%");
			control.createPanelCanselButton = Build.button("cancel_button", create, () => control.activateCreatePanel(false), "%Cancel%");

			control.deletePanel = panel("delete_panel", t, "%NewPlayer_DeleteQuestion%");
			Build.button("yes_button", control.deletePanel.transform, control.deleteActivePlayer, "%Yes%");
			Build.button("no_button", control.deletePanel.transform, () => control.activateDeletePanel(false), "%No%");

			control.mesagePanel = panel("message_panel", t, "");
			control.messageField = CommonIncludes.getChildGameObject(control.mesagePanel, "text").GetComponent<Text>();
			Build.button("ok_button", control.mesagePanel.transform, () => control.mesagePanel.SetActive(false), "%Ok%");
			return go;
		}
	}
}
