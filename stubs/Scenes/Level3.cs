// Stand-in for the scene "level3": the shared level UI with crafting, active skills, hero skills, the artefact chooser
// and panel, a dialog, a tutorial, a puzzle piece, and a village whose objects carry the building scripts
// (CObjectBuildLikeUpgrade, CObjectImprover, CStorage, CNextSceneChanger, CRandomSound, CExclamation, CNPCAnimation).
// It is the last level: finishing it goes to MapScene.
using System.Collections.Generic;
using game;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Scenes
{
	public static class Level3
	{
		public static void register()
		{
			Engine.Prefabs["level3/craft_button"] = craftButton;
			Engine.Prefabs["level3/skill_button"] = skillButton;
		}

		public static void build()
		{
			Persistent.build();
			LevelUI ui = LevelUI.build(3, cfg => {
				cfg.start_resorce = new CResource(150, 150, 150, 100, 0);
				cfg.house_upgrade_count = 2;
				cfg.atelier_upgrade_count = 2;
				cfg.objectives.Add(LevelUI.itemObjective("obj_lamps", "lamp", 2));
				cfg.objectives.Add(LevelUI.objective("obj_house", "house", -1, 1));
				foreach (E_CRAFT_OBJECT_TYPE craft in new E_CRAFT_OBJECT_TYPE[] {
					E_CRAFT_OBJECT_TYPE.E_CRAFT_LAMP, E_CRAFT_OBJECT_TYPE.E_CRAFT_SUPER_RAIN_INF, E_CRAFT_OBJECT_TYPE.E_CRAFT_SUPER_WAVE }) {
					cfg.craft_objects.Add(new CCraftConfig(craft));
				}
				foreach (E_SKILL_TYPE skill in new E_SKILL_TYPE[] { E_SKILL_TYPE.E_SKILL_FAST_SPEED, E_SKILL_TYPE.E_SKILL_FREEZE,
					E_SKILL_TYPE.E_SKILL_RANDOM_RES, E_SKILL_TYPE.E_SKILL_PLUS_WORKER, E_SKILL_TYPE.E_SKILL_MORE_RES_GOLD }) {
					cfg.skills.Add(new CLevelConfig.Skill(skill, 10));
				}
				cfg.dialog_names = new List<string> { "elder", "smith_happy" };
				cfg.dialog_key = "level3_dialog";
			});
			// One rain token (prefab "rain_weather", registered by Level2), left of the skill buttons.
			ui.weather.transform.position = new Vector3(-0.85f, -4.84f);
			ui.weather.weather_types.Add(E_WEATHER_STATES.E_RAIN_CLOUD);
			ui.weather.hints.Add(CommonIncludes.getChildGameObject(ui.weather.gameObject, "image0/weather_hint").AddComponent<Animator>());
			Build.obj("weather0_pos", ui.weather.transform, new Vector3(-2.5f, -4.6f));

			// 0 is the door; the road runs right to 4, with branches up (5, 6, 7) and down (8, 9, 10).
			LevelWorld.waypoints(new Vector3[] {
				new Vector3(-6, -1), new Vector3(-3, -1), new Vector3(0, -1), new Vector3(3, -1), new Vector3(6, -1),
				new Vector3(-3, 1), new Vector3(3, 1), new Vector3(6, 1),
				new Vector3(-3, -2.5f), new Vector3(3, -2.5f), new Vector3(6, -2.5f) },
				0, 1, 1, 2, 2, 3, 3, 4, 1, 5, 3, 6, 4, 7, 1, 8, 3, 9, 4, 10);
			LevelWorld.units(new Vector3(-7.5f, -1), new Vector3(-6, -1), 2);

			CObjectImprover workshop = workshopObj();
			thief(workshop);
			house();
			storage();
			CInGameArtef artef = artefFound(ui.root);
			well(artef);
			oldMan();
			source("crystal_rock", new Vector3(-3, -3.2f), null, new CObjectCount("crystals", 7));
			source("altar", new Vector3(3, -3.2f), new CResource(10, 0, 0, 0, 0), new CObjectCount("craft_rain", 2), new CObjectCount("craft_wave", 1));
			CStage rain = LevelWorld.stage("flowers_rain", E_PEOPLE_TYPE.E_WORKER, 1, 1, 1);
			rain.weather = E_WEATHER_STATES.E_RAIN_CLOUD;
			rain.income.income_res.food = 10;
			LevelWorld.obj("flowers", "flowers", new Vector3(6, -3.2f), rain);
			field();
			puzzle(ui.root);

			CCraftController craft = Build.ui("craft_panel", ui.root).AddComponent<CCraftController>();
			craft.craft_button_prefrab = Resources.Load<GameObject>("level3/craft_button").GetComponent<CraftButton>();
			skills(ui.root);
			Build.ui("hero_skills", ui.root).AddComponent<CInGameHeroSkills>();
			artefacts(ui.root);
			chooser(ui.root);
			tutorial(ui.root, workshop.GetComponent<CUniversalObject>(), craft.GetComponent<RectTransform>());
			settings(ui.root);
		}

		// CCraftController instantiates one per recipe: image, lights, and last the one-shot marker.
		static GameObject craftButton()
		{
			Button b = Build.button("craft_button", null);
			b.gameObject.AddComponent<EventTrigger>();
			CraftButton cb = b.gameObject.AddComponent<CraftButton>();
			cb.Self = b;
			cb.CraftImage = Build.image("image", b.transform);
			cb.lights = Build.ui("lights", b.transform).AddComponent<ParticleSystem>();
			Build.image("one_shot", b.transform).enabled = false;
			return b.gameObject;
		}

		static GameObject skillButton()
		{
			Button b = Build.button("skill_button", null);
			b.gameObject.AddComponent<CSkillButton>();
			Build.image("SkillImage", b.transform);
			Build.image("InactivImage", b.transform);
			Build.image("InactiveSkillImage", b.transform);
			Build.ui("particle", b.transform).AddComponent<ParticleSystem>();
			return b.gameObject;
		}

		// Buttons go right to left from start_position; the collider lets ItemsPanel find the hovered one.
		static void skills(Transform root)
		{
			GameObject go = Build.ui("skills", root);
			go.transform.position = new Vector3(5, -4.6f);
			BoxCollider2D c = Build.collider(go, 6, 1);
			c.offset = new Vector2(-2.4f, 0);
			CSkillController s = go.AddComponent<CSkillController>();
			s.skills = new List<E_SKILL_TYPE>();
			s.SkillReloadTime = new List<float>();
			s.SkillActiveTime = new List<float> { 5, 5, 0, 5, 5, 5, 5, 5 };
			s.activeSkillSprites = new List<Sprite>();
			s.inactiveSkillSprites = new List<Sprite>();
			foreach (string name in System.Enum.GetNames(typeof(E_SKILL_TYPE))) {
				s.activeSkillSprites.Add(Build.sprite(name.ToLower()));
				s.inactiveSkillSprites.Add(Build.sprite(name.ToLower() + "_off"));
			}
			s.distance = 1.2f;
			s.itemSize = 0.25f;
			s.startPosition = Build.ui("start_position", go.transform);
			s.skillButtonPrefrab = Resources.Load<GameObject>("level3/skill_button").GetComponent<CSkillButton>();
			tip(go.transform, new Vector3(0, 1));
		}

		static void tip(Transform parent, Vector3 position)
		{
			GameObject tip = Build.image("Tip", parent).gameObject;
			tip.transform.localPosition = position;
			Build.text("name", tip.transform);
			Build.text("text", tip.transform);
		}

		// The slots (Borders) get the chosen artefacts of ImageColection, artef1..artef9 in order.
		static void artefacts(Transform root)
		{
			GameObject go = Build.ui("artefacts", root);
			go.transform.position = new Vector3(-6, -4.6f);
			BoxCollider2D c = Build.collider(go, 4, 1);
			c.offset = new Vector2(1.2f, 0);
			CUpArtefactsPanel panel = go.AddComponent<CUpArtefactsPanel>();
			panel.itemSize = 0.25f;
			GameObject images = Build.ui("ImageColection", go.transform);
			images.transform.localPosition = new Vector3(0, -20);
			for (int i = 1; i <= 9; i++) {
				Build.image("artef" + i, images.transform).sprite = Build.sprite("artef" + i);
			}
			GameObject borders = Build.ui("Borders", go.transform);
			for (int i = 0; i < 3; i++) {
				Build.image("border" + (i + 1), borders.transform).transform.localPosition = new Vector3(1.2f * i, 0);
			}
			tip(go.transform, new Vector3(1.2f, 1));
		}

		// Open at the start; its own Awake wires the toggles and the button.
		static void chooser(Transform root)
		{
			GameObject go = Build.image("artefact_chooser", root).gameObject;
			СUseArtefactsController chooser = go.AddComponent<СUseArtefactsController>();
			Build.text("title", go.transform, "%Choose_artefacts%");
			chooser.artefact_toggles = new List<Toggle>();
			for (int i = 1; i <= 9; i++) {
				Toggle t = Build.toggle("artef" + i, go.transform);
				Build.image("icon", t.transform).sprite = Build.sprite("artef" + i);
				Build.text("label", t.transform, "%artef" + i + "_name%");
				chooser.artefact_toggles.Add(t);
			}
			chooser.ok_button = Build.button("ok_button", go.transform, null, "%Ok%");
		}

		static void tutorial(Transform root, CUniversalObject workshop, RectTransform craft_panel)
		{
			GameObject image = Build.image("hint", root, false).gameObject;
			image.GetComponent<RectTransform>().sizeDelta = new Vector2(3, 1);
			image.AddComponent<Animator>();
			image.AddComponent<CTutorialHint>();
			Build.text("text", image.transform);
			CTutorial tutorial = Build.ui("tutorial", root).AddComponent<CTutorial>();
			tutorial.hint_image = image;
			TutorialHint work = hint("hint_workshop", string.Empty, 0, string.Empty, 0);
			work.hint_object = workshop;
			work.duration = 6;
			work.arrow_type = TutorialArrowType.arrow_bottom;
			TutorialHint craft = hint("hint_craft", "crystals", 2, "lamp", 1);
			craft.hint_transform = craft_panel;
			craft.arrow_type = TutorialArrowType.arrow_left;
			tutorial.hints = new List<TutorialHint> { work, craft };
		}

		static TutorialHint hint(string text, string start_name, int start_count, string finish_name, int finish_count)
		{
			TutorialHint h = new TutorialHint();
			h.hint_text = text;
			h.start_object_name = start_name;
			h.start_object_count = start_count;
			h.finish_object_name = finish_name;
			h.finish_object_count = finish_count;
			return h;
		}

		// The in-game menu's settings, where hints can be turned off.
		static void settings(Transform root)
		{
			GameObject menu = CommonIncludes.getChildGameObject(root.gameObject, "in_game_menu");
			GameObject panel = Build.image("settings_panel", menu.transform, false).gameObject;
			Transform p = panel.transform;
			SettingsPanelControl control = panel.AddComponent<SettingsPanelControl>();
			panel.AddComponent<AudioSource>();
			control.soundSlider = Build.slider("sound_slider", p, 1, v => control.applySettings());
			control.misucSlider = Build.slider("music_slider", p, 1, v => control.applySettings());
			control.cursorButton = Build.toggle("cursor_toggle", p, false, v => control.applySettings());
			control.hints_button = Build.toggle("hints_toggle", p, true, v => control.applySettings());
			control.full_screen_button = Build.toggle("full_screen_toggle", p, true, v => control.changeVideoMode());
			control.warningPanel = Build.image("warning_panel", p, false).gameObject;
			Build.button("ok_button", p, () => { control.saveSettings(); panel.SetActive(false); }, "%Ok%");
			Build.button("settings_button", CommonIncludes.getChildGameObject(menu, "buttons").transform, () => panel.SetActive(true), "%MainMenu_Settings%");
		}

		// Its upgrades add gold to the work stage; "Canvas/upgrade_button" buys the next one.
		static CObjectImprover workshopObj()
		{
			CStage work = LevelWorld.stage("workshop_work", E_PEOPLE_TYPE.E_WORKER, 1, 2, 1);
			work.need.need_res.food = 10;
			work.income.income_res.gold = 10;
			CUniversalObject u = LevelWorld.obj("workshop", "workshop", new Vector3(-3, 1.6f), work);
			CObjectImprover improver = u.gameObject.AddComponent<CObjectImprover>();
			improver.upgradeType = E_UPGRADE_TYPE.E_ATELIER_UPGRADE;
			improver.Upgrads = new List<StateUpdate> { upgradeStep(20), upgradeStep(40) };
			improver.UpgradedImage = Build.spriteObj("upgrade_image", u.transform, u.transform.position).gameObject.AddComponent<CImageHolder>();
			improver.UpgradedImage.Sprites = new List<Sprite> { Build.sprite("workshop0"), Build.sprite("workshop1"), Build.sprite("workshop2") };
			improver.UpgradeButton = upgradeButton(u.transform, improver.Uprgade, improver.mouseEnterUpgradeButton, improver.mouseExitButton);
			CRandomSound sound = u.gameObject.AddComponent<CRandomSound>();
			sound.variants = new List<AudioClip> { Resources.Load<AudioClip>("Sounds/workshop1"), Resources.Load<AudioClip>("Sounds/workshop2") };
			sound.stage_index = 1;
			return improver;
		}

		static StateUpdate upgradeStep(int wood)
		{
			StateUpdate step = new StateUpdate();
			step.stateNumber = 1;
			step.needForUpgrade = new CStageUpgrade();
			step.needForUpgrade.need.need_res = new CResource(0, wood, 0, 0, 0);
			step.addIncome = new CStageIncome(new CResource(0, 0, 5, 0, 0));
			return step;
		}

		static Button upgradeButton(Transform parent, UnityEngine.Events.UnityAction press, UnityEngine.Events.UnityAction enter, UnityEngine.Events.UnityAction exit)
		{
			GameObject canvas = Build.ui("Canvas", parent);
			canvas.transform.position = parent.position + new Vector3(0, -0.8f);
			canvas.AddComponent<Canvas>();
			Button b = Build.button("upgrade_button", canvas.transform, press);
			LevelUI.hover(b.gameObject, enter, exit);
			return b;
		}

		// Chasing it off costs the workshop its last upgrade, and then all of them.
		static void thief(CObjectImprover workshop)
		{
			CStage steal = LevelWorld.stage("thief_steal", E_PEOPLE_TYPE.E_EMPTY, 0, 0, 2);
			steal.animation.finish_events.AddListener(workshop.DownGrade);
			CStage burn = LevelWorld.stage("thief_burn", E_PEOPLE_TYPE.E_EMPTY, 0, 0, -1);
			burn.animation.finish_events.AddListener(workshop.Destroy);
			LevelWorld.obj("thief", "thief", new Vector3(-1, 3), steal, burn);
		}

		// Rebuilt in two paid steps through its upgrade button; clicks on it do nothing.
		static void house()
		{
			CStage ruin = LevelWorld.stage("house_ruin", E_PEOPLE_TYPE.E_EMPTY, 0, 0, 2);
			ruin.not_press = true;
			ruin.need.need_res.wood = 30;
			ruin.income.income_res.repute = 10;
			CStage small = LevelWorld.stage("house_small", E_PEOPLE_TYPE.E_EMPTY, 0, 0, -1);
			small.not_press = true;
			small.last_stage_visible = true;
			small.need.need_res = new CResource(0, 40, 0, 20, 0);
			small.income.income_res.repute = 20;
			small.income.income_res.gold = 10;
			CUniversalObject u = LevelWorld.obj("house", "house", new Vector3(-6, 1.6f), ruin, small);
			CObjectBuildLikeUpgrade up = u.gameObject.AddComponent<CObjectBuildLikeUpgrade>();
			up.upgradeType = E_UPGRADE_TYPE.E_HOUSE_UPGRADE;
			up.UpgradeButton = upgradeButton(u.transform, up.Uprgade, up.mouseEnterUpgradeButton, up.mouseExitButton);
		}

		// Keeps the 5 goods of its stage while worked and then adds them to every income but repute.
		static void storage()
		{
			CStage fill = LevelWorld.stage("storage_fill", E_PEOPLE_TYPE.E_WORKER, 1, 2, -1);
			fill.last_stage_visible = true;
			fill.income.income_object.Add(new CObjectCount("goods", 5));
			LevelWorld.obj("storage", "storage", new Vector3(3, 1.6f), fill).gameObject.AddComponent<CStorage>();
		}

		// Every third draw finds something: the treasure stage, which shows the found artefact.
		static void well(CInGameArtef artef)
		{
			CStage draw = LevelWorld.stage("well_draw", E_PEOPLE_TYPE.E_EMPTY, 0, 0, 1);
			CStage treasure = LevelWorld.stage("well_treasure", E_PEOPLE_TYPE.E_EMPTY, 0, 0, 1);
			treasure.stage_title = "well_treasure";
			treasure.animation.finish_events.AddListener(() => artef.show("artef7"));
			CUniversalObject u = LevelWorld.obj("well", "well", new Vector3(-1, -3.2f), draw, treasure);
			CNextSceneChanger changer = u.gameObject.AddComponent<CNextSceneChanger>();
			changer.maxValue = 3;
			changer.changeStage = 1;
			changer.nextDefautStage = 1;
			changer.nextExaptionStage = 2;
			draw.animation.finish_events.AddListener(changer.countBy);
		}

		static CInGameArtef artefFound(Transform root)
		{
			GameObject go = Build.image("artef_found", root, false).gameObject;
			Build.text("title", go.transform, "%Artefact_found%");
			Build.image("artef", go.transform);
			Build.text("artef_name", go.transform);
			Build.button("ok_button", go.transform, () => go.SetActive(false), "%Ok%");
			return go.AddComponent<CInGameArtef>();
		}

		// Sits until the player has the lamp he waits for, then stands; the exclamation shows while it can be brought.
		static void oldMan()
		{
			CStage wait = LevelWorld.stage("old_man_wait", E_PEOPLE_TYPE.E_WORKER, 1, 1, -1);
			wait.need.need_object.Add(new CObjectCount("lamp", 1));
			wait.income.income_res.repute = 20;
			CUniversalObject u = LevelWorld.obj("old_man", "old_man", new Vector3(6, 1.6f), wait);
			Build.spriteObj("image", u.transform, u.transform.position).gameObject.AddComponent<Animator>();
			SpriteRenderer mark = Build.spriteObj("exclamation", u.transform, u.transform.position + new Vector3(0, 0.8f));
			CExclamation ex = mark.gameObject.AddComponent<CExclamation>();
			ex.stageNumbers = new float[0];
			ex.showTime = -1;
			u.gameObject.AddComponent<CNPCAnimation>();
		}

		static void source(string name, Vector3 position, CResource need, params CObjectCount[] items)
		{
			CStage work = LevelWorld.stage(name + "_work", E_PEOPLE_TYPE.E_WORKER, 1, 1, 1);
			if (need != null) {
				work.need.need_res = need;
			}
			work.income.income_object.AddRange(items);
			LevelWorld.obj(name, name, position, work);
		}

		// Only the gold rain (the craft) waters it.
		static void field()
		{
			CStage dry = LevelWorld.stage("field_dry", E_PEOPLE_TYPE.E_WORKER, 1, 2, -1);
			dry.weather = E_WEATHER_STATES.E_GOLD_RAIN;
			dry.last_stage_visible = true;
			dry.animation.finish_anim.Add(LevelWorld.node("green_image", "visible"));
			CUniversalObject u = LevelWorld.obj("field", "field", new Vector3(1.5f, 3), dry);
			Build.spriteObj("green_image", u.transform, u.transform.position).enabled = false;
		}

		static void puzzle(Transform root)
		{
			SpriteRenderer piece = Build.spriteObj("puzzle_part", null, new Vector3(8, 3.5f));
			Build.collider(piece.gameObject, 0.6f, 0.6f);
			piece.gameObject.AddComponent<PuzzlePart>();
			GameObject panel = Build.image("new_puzzle_panel", root, false).gameObject;
			Build.text("text", panel.transform, "%New_puzzle%");
		}
	}
}
