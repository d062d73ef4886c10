// Stand-in for Unity's MapScene: the map root (CMapScene) and its skill panel, as the editor would have saved them.
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using game;

namespace Scenes
{
	public static class MapScene
	{
		public static void build()
		{
			Persistent.build();
			Build.camera();
			GameObject canvas = Build.canvas();
			CMapScene map = Build.ui("map", canvas.transform).AddComponent<CMapScene>();
			map.debug_levels_count = 42;
			map.extra_levels_count = 18;
			map.collections_levels_count = 15;

			GameObject panel = null;
			Build.button("menu_button", map.transform, () => CSceneManager.Instance.moveToScene("MainMenuScene"), "%Menu%");
			Build.button("skills_button", map.transform, () => panel.SetActive(true), "%Skills%");
			panel = Build.ui("skill_panel", map.transform);
			CSkillPanel skills = panel.AddComponent<CSkillPanel>();
			// Level1 won (10) reaches the first, level2 or level3 after it the second; the last is past all three.
			skills.exp_levels = new int[] { 10, 15, 100 };

			Button hint = Build.button("hint", panel.transform, null, "%map_hint%");
			hint.onClick.AddListener(() => hint.gameObject.SetActive(false));
			Build.text("title", panel.transform, "%Skills%");
			Build.text("current_exp", panel.transform);
			Build.image("exp_bar", panel.transform);
			Build.button("back_button", panel.transform, () => panel.SetActive(false), "%Back%");

			Transform tip_root = Build.ui("Tip", panel.transform).transform;
			Build.image("background", tip_root);
			Build.text("Name", tip_root);
			Build.text("Text", tip_root);
			Build.text("Result", tip_root);
			skills.tip = tip_root.gameObject.AddComponent<Tip>();

			GameObject row = Build.ui("skills", panel.transform);
			for (int i = 1; i <= 9; i++) {
				skill(row.transform, i, skills);
			}

			GameObject choice = Build.ui("choice_buttons_panel", panel.transform, false);
			Build.text("choose_text", choice.transform, "%skills_choose%");
			choiceButton("left_choice_button", choice.transform, () => skills.choiceButtonPress(true));
			choiceButton("right_choice_button", choice.transform, () => skills.choiceButtonPress(false));
		}

		static void skill(Transform parent, int index, CSkillPanel panel)
		{
			string name = "skill" + index;
			Button b = Build.button(name, parent);
			b.onClick.AddListener(() => panel.skillPress(b));
			CSkillLevels levels = b.gameObject.AddComponent<CSkillLevels>();
			levels.level1 = 10;
			levels.level2 = 20;
			levels.level3 = 30;
			foreach (string medal in new[] { "bronze", "silver", "gold" }) {
				Image i = Build.image("image_" + medal, b.transform, medal == "bronze");
				i.sprite = Build.sprite(name + "_" + medal);
			}
			EventTrigger trigger = b.gameObject.AddComponent<EventTrigger>();
			entry(trigger, EventTriggerType.PointerEnter, () => panel.showTip(b));
			entry(trigger, EventTriggerType.PointerExit, () => panel.hideTip());
		}

		static void entry(EventTrigger trigger, EventTriggerType type, System.Action action)
		{
			EventTrigger.Entry e = new EventTrigger.Entry();
			e.eventID = type;
			e.callback.AddListener(data => action());
			trigger.triggers.Add(e);
		}

		static void choiceButton(string name, Transform parent, UnityEngine.Events.UnityAction press)
		{
			Button b = Build.button(name, parent, press);
			Build.text("title", b.transform);
			Build.text("text", b.transform);
			Build.image("skill_image", b.transform);
		}
	}
}
