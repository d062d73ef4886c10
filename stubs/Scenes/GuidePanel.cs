// Stand-in for the strategy guide panel (CStrategyGuide) of the main menu and the levels' in-game menu, as the editor
// would have saved it.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using game;

namespace Scenes
{
	public static class GuidePanel
	{
		// The main menu closes it as its current panel; a level's in-game menu, by hiding it.
		public static GameObject build(Transform parent, UnityAction close = null)
		{
			GameObject root = Build.ui("guide_panel", parent, false);
			// The background and every button image share the one 1x1 sprite named blank, so show
			// lists each of them as <blank>.
			root.AddComponent<Image>().sprite = Build.sprite();
			CStrategyGuide guide = root.AddComponent<CStrategyGuide>();
			guide.LevelsTasksXML = Resources.Load<TextAsset>("LevelsTasksXML");
			Build.text("title", root.transform, "%Extras_Guide%");
			Build.button("close_button", root.transform, close ?? (() => root.SetActive(false)), "%Back%");

			guide.settings_list = Build.ui("settings_list", root.transform);
			foreach (string setting in new[] { "normal", "extra", "collect" }) {
				Build.button(setting + "_button", guide.settings_list.transform, () => guide.selectSetting(setting), "%guide_" + setting + "%");
			}

			guide.levels_list = Build.ui("levels_list", root.transform);
			Transform list = guide.levels_list.transform;
			guide.level_buttons_text = new System.Collections.Generic.List<CTextButton>();
			for (int i = 1; i <= 10; i++) {
				int slot = i;
				Button b = Build.button("level_button" + i, list, () => guide.levelPress(slot));
				b.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -30 * i);
				CTextButton label = b.gameObject.AddComponent<CTextButton>();
				label.text = Build.text("Text", b.transform);
				guide.level_buttons_text.Add(label);
			}
			guide.level_arrow = Build.image("level_arrow", list).gameObject;
			guide.previous_level_button = Build.button("previous_level_button", list, () => guide.shiftLevelPress(false));
			guide.next_level_button = Build.button("next_level_button", list, () => guide.shiftLevelPress(true));
			guide.previous_list_button = Build.button("previous_list_button", list, () => guide.shiftListPress(false));
			guide.next_list_button = Build.button("next_list_button", list, () => guide.shiftListPress(true));
			Build.button("level_sets_button", list, guide.reset, "%guide_settings%");

			guide.level_image = Build.image("level_image", root.transform);
			guide.scroll_strings = Build.ui("scroll_strings", root.transform);
			guide.TasksText = Build.text("tasks_text", guide.scroll_strings.transform);
			guide.AdviceText = Build.text("advice_text", guide.scroll_strings.transform);
			guide.StrategyText = Build.text("strategy_text", guide.scroll_strings.transform);
			return root;
		}
	}
}
