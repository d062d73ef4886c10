// Stand-in for the level UI that every level scene of the game holds: the camera, the level's CLevelConfig, the
// canvas of CLevelController with the pieces its scripts look up, and the weather bar (CWeatherController).
//
// API for the level builders (level1, level2, level3):
//   Persistent.build();
//   LevelUI ui = LevelUI.build(2, cfg => { cfg.start_resorce = new CResource(50, 100, 50, 50, 0); cfg.next_cartoon = "cartoon2"; ... });
//     level number -> CGameController.current_level (HUD "Level N", levelN_medal); the callback fills the level's
//     CLevelConfig ("level_config"), whose lists start empty (objectives, craft_objects, skills, dialog_names),
//     dialog_key "" (no dialog), next_cartoon "" (-> MapScene), upgrade counts 2, max_worker_count 2.
//   Returned handle: ui.config (CLevelConfig), ui.controller (CLevelController), ui.root (its canvas "level_ui":
//     add level panels here, e.g. CCraftController's, CSkillController's, CInGameHeroSkills, CUpArtefactsPanel, the
//     artefact chooser - CLevelController finds those through their Instance/FindObjectOfType, so they are the
//     level's own), ui.dialog (CDialog on the root; its panel "level_ui/dialog_panel" with pers_left, pers_right,
//     bubble_left/text, bubble_right/text, left_pers_name, right_pers_name, right_bg, right_hg), ui.weather
//     (CWeatherController "weather_controller": weather_types and hints empty, children image0..2 with hg and
//     weather_hint, fly_gold_weather, base_/second_ wind, rain, sun, moon; level2 sets weather_types, hints and adds
//     weatherN_pos - every level needs it: CUniversalObject's hover calls CWeatherController.Instance).
//   Under "level_ui": top (bg_top_timer, bg_top_no_timer, food_text, wood_text, gold_text, stone_text, repute_text,
//     level_number_text, menu_button), timing (CLevelTiming), objectives (CObjectivesController), inventory
//     (CUIinventory, cell0..3), build_panel (CBuildPanel: build_mill, build_lumbercamp, build_mine, water/build_mill,
//     water/build_lumbercamp, water/build_mine, BuildButton, close_button), bubble (CBubble), incomes, disappear
//     (CDisappear), fireworks, level_result_panel (CLevelResult), in_game_menu (buttons/resume_button, restart_button,
//     map_button, main_menu_button, guide_button; guide_panel; simple_panel/title, yes_button, no_button),
//     dialog_panel. CInGameAwards, CBubble and CDialog are on "level_ui" itself.
//   World objects (waypoints, units, plots, objects with stages): see LevelWorld.cs.
using System;
using System.Collections.Generic;
using game;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Scenes
{
	public class LevelUI
	{
		public CLevelConfig config;
		public CLevelController controller;
		public Transform root;
		public CDialog dialog;
		public CWeatherController weather;

		public static LevelUI build(int level_number, Action<CLevelConfig> setup = null)
		{
			foreach (CGameController game in Object.FindObjectsOfType<CGameController>()) {
				game.current_level = level_number;
			}
			Build.camera();
			LevelUI ui = new LevelUI();
			ui.config = levelConfig();
			ui.weather = weatherBar();

			GameObject canvas = Build.canvas("level_ui");
			ui.root = canvas.transform;
			CLevelController ctrl = canvas.AddComponent<CLevelController>();
			ui.controller = ctrl;
			canvas.AddComponent<CInGameAwards>();

			top(ctrl, ui.root);
			timing(ui.root);
			objectives(ui.root);
			inventory(ui.root);
			ctrl.build_panel = buildPanel(ctrl, ui.root);
			bubble(canvas);
			ctrl.incomParent = Build.ui("incomes", ui.root).transform;
			Image disappear = Build.image("disappear", ui.root);
			disappear.color = new Color(1, 1, 1, 0);
			disappear.gameObject.AddComponent<CDisappear>().image = disappear;
			Build.ui("fireworks", ui.root).AddComponent<Animator>();
			resultPanel(ctrl, ui.root);
			menu(ctrl, ui.root);
			ui.dialog = dialogPanel(canvas);

			if (setup != null) {
				setup(ui.config);
			}
			return ui;
		}

		static CLevelConfig levelConfig()
		{
			CLevelConfig cfg = Build.add<CLevelConfig>("level_config");
			cfg.mill_upgrade_count = 2;
			cfg.mine_upgrade_count = 2;
			cfg.lumbercamp_upgrade_count = 2;
			cfg.start_resorce = new CResource();
			cfg.objectives = new List<CObective>();
			cfg.craft_objects = new List<CCraftConfig>();
			cfg.skills = new List<CLevelConfig.Skill>();
			cfg.dialog_names = new List<string>();
			cfg.dialog_left_name = string.Empty;
			cfg.dialog_right_name = string.Empty;
			cfg.dialog_key = string.Empty;
			return cfg;
		}

		// An objective counted from objects: count objects named `name` at stage `stage` (-1: finished); text is a key with #p.
		public static CObective objective(string text_key, string name, int stage, int count)
		{
			CObective o = new CObective();
			o.dict_text = text_key;
			o.object_name = name;
			o.object_stage = stage;
			o.object_count = count;
			return o;
		}

		// An objective counted from the inventory.
		public static CObective itemObjective(string text_key, string item, int count)
		{
			CObective o = new CObective();
			o.dict_text = text_key;
			o.inventory_name = item;
			o.inventory_count = count;
			return o;
		}

		static CWeatherController weatherBar()
		{
			CWeatherController w = Build.add<CWeatherController>("weather_controller");
			w.weather_types = new List<E_WEATHER_STATES>();
			w.hints = new List<Animator>();
			for (int i = 0; i < 3; i++) {
				GameObject image = Build.obj("image" + i, w.transform);
				Build.spriteObj("hg", image.transform, Vector3.zero);
				Build.spriteObj("weather_hint", image.transform, Vector3.zero);
			}
			Build.spriteObj("fly_gold_weather", w.transform, Vector3.zero).enabled = false;
			foreach (string kind in new string[] { "wind", "rain", "sun", "moon" }) {
				Build.obj("base_" + kind, w.transform);
				Build.obj("second_" + kind, w.transform);
			}
			return w;
		}

		static void top(CLevelController ctrl, Transform root)
		{
			Transform top = Build.ui("top", root).transform;
			Build.image("bg_top_timer", top);
			Build.image("bg_top_no_timer", top);
			ctrl.food_text = Build.text("food_text", top, "0");
			ctrl.wood_text = Build.text("wood_text", top, "0");
			ctrl.gold_text = Build.text("gold_text", top, "0");
			ctrl.stone_text = Build.text("stone_text", top, "0");
			ctrl.repute_text = Build.text("repute_text", top, "0");
			Build.text("level_number_text", top);
			Build.button("menu_button", top, () => ctrl.showInGameMenu(true), "%Menu%");
		}

		static void timing(Transform root)
		{
			CLevelTiming t = Build.ui("timing", root).AddComponent<CLevelTiming>();
			t.gold_image = Build.image("gold_bar", t.transform).gameObject;
			t.silver_image = Build.image("silver_bar", t.transform).gameObject;
			t.bronze_image = Build.image("bronze_bar", t.transform).gameObject;
			t.gold_star_image = Build.ui("gold_star", t.transform);
			t.gold_star_image.AddComponent<Animator>();
			t.silver_star_image = Build.ui("silver_star", t.transform);
			t.silver_star_image.AddComponent<Animator>();
			Image freeze = Build.image("freeze", t.transform);
			freeze.color = new Color(1, 1, 1, 0);
			t.freeze_image = freeze.gameObject;
			t.snow_particle = Build.ui("snow", t.transform).AddComponent<ParticleSystem>();
		}

		static void objectives(Transform root)
		{
			CObjectivesController o = Build.ui("objectives", root).AddComponent<CObjectivesController>();
			Build.text("title", o.transform, "%Objectives%");
			o.objectives = new List<CObective>();
			o.objectives_text = new List<Text>();
			for (int i = 1; i <= 3; i++) {
				o.objectives_text.Add(Build.text("objective" + i, o.transform));
			}
		}

		// Cells first; the panel's last two children are not cells.
		static void inventory(Transform root)
		{
			CUIinventory inv = Build.ui("inventory", root).AddComponent<CUIinventory>();
			inv.inventory_panel = inv.gameObject;
			for (int i = 0; i < 4; i++) {
				Image cell = Build.image("cell" + i, inv.transform);
				Build.image("icon", cell.transform);
				Build.text("text", cell.transform);
				Build.ui("flash", cell.transform).AddComponent<ParticleSystem>();
			}
			Build.image("frame", inv.transform);
			Build.text("label", inv.transform, "%Inventory%");
		}

		static Image buildPanel(CLevelController ctrl, Transform root)
		{
			Image panel_image = Build.image("build_panel", root, false);
			CBuildPanel panel = panel_image.gameObject.AddComponent<CBuildPanel>();
			Transform p = panel_image.transform;
			panel.mill_button = buildButton(panel, p, "build_mill", "wood", 40);
			panel.lumbercamp_button = buildButton(panel, p, "build_lumbercamp", "food", 60);
			panel.mine_button = buildButton(panel, p, "build_mine", "wood", 60);
			Transform water = Build.ui("water", p).transform;
			panel.water_food_button = buildButton(panel, water, "build_mill", "wood", 40);
			panel.water_wood_button = buildButton(panel, water, "build_lumbercamp", "food", 60);
			panel.water_gold_button = buildButton(panel, water, "build_mine", "wood", 60);
			Build.button("BuildButton", p, ctrl.buildButtonPress, "%Build%");
			Build.button("close_button", p, ctrl.hideBuildPanel, "%Close%");
			return panel_image;
		}

		// The button's name is the stage the plot goes to; need/count shows its price.
		static GameObject buildButton(CBuildPanel panel, Transform parent, string stage, string price_icon, int price)
		{
			Button b = Build.button(stage, parent);
			b.onClick.AddListener(() => panel.pressButton(b));
			Transform t = b.transform;
			Build.text("title", t, "%" + stage + "%");
			Build.ui("icon", t).AddComponent<Canvas>();
			Build.ui("icon_dark", t).AddComponent<Canvas>().enabled = false;
			Build.image("lock", t).enabled = false;
			Transform need = Build.ui("need", t).transform;
			Build.image("res", need).sprite = Build.sprite(price_icon);
			Build.text("count", need, price.ToString());
			Build.image("marker", t).enabled = false;
			return b.gameObject;
		}

		// need and income: a label, then three icon/count pairs (CBubble drops the first Text of each line).
		static void bubble(GameObject canvas)
		{
			CBubble bubble = canvas.AddComponent<CBubble>();
			GameObject b = Build.image("bubble", canvas.transform, false).gameObject;
			bubble.bubble = b;
			bubble.title = Build.text("title", b.transform);
			bubble.need = bubbleLine("need", "%Need%", b.transform, Color.red);
			bubble.income = bubbleLine("income", "%Income%", b.transform, Color.black);
			bubble.weather = Build.image("weather", b.transform);
		}

		static GameObject bubbleLine(string name, string label, Transform parent, Color count_color)
		{
			Transform line = Build.ui(name, parent).transform;
			Build.text("label", line, label);
			for (int i = 0; i < 3; i++) {
				Build.image("icon" + i, line);
				Build.text("count" + i, line).color = count_color;
			}
			return line.gameObject;
		}

		static void resultPanel(CLevelController ctrl, Transform root)
		{
			GameObject panel = Build.image("level_result_panel", root, false).gameObject;
			CLevelResult result = panel.AddComponent<CLevelResult>();
			Transform p = panel.transform;
			Build.text("title", p);
			Build.text("time_text", p);
			Build.text("resource_text", p);
			Build.text("buildings_text", p);
			Build.image("medal", p);
			Build.text("congrats_text", p);
			Transform awards = Build.ui("awards", p).transform;
			for (int i = 1; i <= 5; i++) {
				Image award = Build.image("award" + i, awards);
				award.enabled = false;
				hover(award.gameObject, () => result.showAwardTip(award.gameObject), result.hideTip);
			}
			GameObject tip = Build.image("tip", p).gameObject;
			tip.AddComponent<Tip>();
			Build.text("Name", tip.transform);
			Build.text("Text", tip.transform);
			Build.text("Result", tip.transform);
			Button next = Build.button("continue_button", p, null, "%Continue%");
			next.onClick.AddListener(() => ctrl.moveToScene(next));
			Button restart = Build.button("restart_button", p, null, "%Restart%");
			restart.onClick.AddListener(() => ctrl.moveToScene(restart));
		}

		// The yes button of simple_panel gets its scene from setSinglePanelDelegate.
		static void menu(CLevelController ctrl, Transform root)
		{
			GameObject menu = Build.image("in_game_menu", root, false).gameObject;
			Transform buttons = Build.ui("buttons", menu.transform).transform;
			Build.button("resume_button", buttons, () => ctrl.showInGameMenu(false), "%Resume%");
			question(ctrl, buttons, "restart_button", "%Restart%", "currentLevel", "Restart_Question");
			question(ctrl, buttons, "map_button", "%Map%", "MapScene", "Map_Question");
			question(ctrl, buttons, "main_menu_button", "%Main_menu%", "MainMenuScene", "Menu_Question");
			CStrategyGuide guide = GuidePanel.build(menu.transform).GetComponent<CStrategyGuide>();
			Build.button("guide_button", buttons, guide.showFromCurrentLevel, "%Guide%");
			GameObject simple = Build.image("simple_panel", menu.transform, false).gameObject;
			Build.text("title", simple.transform);
			Build.button("yes_button", simple.transform, null, "%Yes%");
			Build.button("no_button", simple.transform, () => simple.SetActive(false), "%No%");
		}

		static void question(CLevelController ctrl, Transform parent, string name, string label, string scene, string title)
		{
			Build.button(name, parent, () => {
				ctrl.setSinglePanelDelegate(scene);
				ctrl.showSimplePanel(title);
			}, label);
		}

		static CDialog dialogPanel(GameObject canvas)
		{
			CDialog dialog = canvas.AddComponent<CDialog>();
			GameObject panel = Build.image("dialog_panel", canvas.transform, false).gameObject;
			Transform p = panel.transform;
			dialog.dialog_panel = panel;
			Build.image("right_bg", p);
			Build.image("right_hg", p);
			dialog.pers_left = Build.image("pers_left", p);
			dialog.pers_right = Build.image("pers_right", p);
			Build.text("left_pers_name", p);
			Build.text("right_pers_name", p);
			dialog.bubble_left = Build.image("bubble_left", p);
			Build.text("text", dialog.bubble_left.transform);
			dialog.bubble_right = Build.image("bubble_right", p);
			Build.text("text", dialog.bubble_right.transform);
			return dialog;
		}

		// Pointer enter and exit wired through an EventTrigger, as the editor would.
		public static void hover(GameObject go, UnityAction enter, UnityAction exit)
		{
			EventTrigger trigger = go.AddComponent<EventTrigger>();
			trigger.triggers.Add(entry(EventTriggerType.PointerEnter, enter));
			trigger.triggers.Add(entry(EventTriggerType.PointerExit, exit));
		}

		static EventTrigger.Entry entry(EventTriggerType type, UnityAction action)
		{
			EventTrigger.Entry e = new EventTrigger.Entry();
			e.eventID = type;
			e.callback.AddListener(data => action());
			return e;
		}
	}
}
