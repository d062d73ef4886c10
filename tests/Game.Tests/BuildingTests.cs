/*
 * Tests a level's build plots. The water plot offers only the water buildings, and the plain
 * plot's panel shows prices, unaffordable entries and level locks. The mill is then built,
 * upgraded and broken down, with the wood and stone totals checked after each step.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	public class BuildingTests : LevelTest
	{
		/// <summary>
		/// A path prefix shared by every item in the build panel.
		/// </summary>
		const string panel = "level_ui/build_panel/";

		static Button button(string path)
		{
			return find(path).GetComponent<Button>();
		}

		[Fact]
		public void PlotOpensTheBuildPanelBuildsUpgradesAndBreaks()
		{
			startLevel();
			click("build_place_water");
			// The water plot shows its mill under the water group, and the plain entry stays
			// hidden.
			waitFor(() => shown(panel + "water/build_mill"));
			Assert.False(shown(panel + "build_mill"));
			click(panel + "close_button");

			click("build_place");
			waitFor(() => shown(panel + "build_mill"));
			Assert.False(shown(panel + "water/build_mill"));
			Assert.Equal("40", text(panel + "build_mill/need/count"));
			Assert.Equal("60", text(panel + "build_lumbercamp/need/count"));
			Assert.True(button(panel + "build_mill").interactable);
			// Food 50 is short of the camp's 60: dark, red price; the mine is locked by the level.
			Assert.False(button(panel + "build_lumbercamp").interactable);
			Assert.True(find(panel + "build_lumbercamp/icon_dark").GetComponent<Canvas>().enabled);
			Assert.Equal(Color.red, find(panel + "build_lumbercamp/need/count").GetComponent<Text>().color);
			Assert.False(button(panel + "build_mine").interactable);
			Assert.True(find(panel + "build_mine/lock").GetComponent<Image>().enabled);
			Assert.False(button(panel + "BuildButton").interactable);

			click(panel + "build_mill");
			Assert.True(find(panel + "build_mill/marker").GetComponent<Image>().enabled);
			click(panel + "BuildButton");
			Assert.False(shown("level_ui/build_panel"));
			// The mill's price is 40, so wood drops from 100 to 60.
			Assert.Equal("60", text("level_ui/top/wood_text"));
			Assert.True(marker("build_place", "marker_V"));

			Image upgrade = find("build_place/Canvas/upgrade_button").GetComponent<Image>();
			// The upgrade button appears only after the build has finished, so the test waits for
			// it.
			waitFor(() => upgrade.enabled);
			Assert.True(find("build_place/Canvas").GetComponent<Canvas>().enabled);
			// The extra frame lets the button's state update before interactable is checked.
			Engine.Frame();
			Assert.True(button("build_place/Canvas/upgrade_button").interactable);
			click("build_place/Canvas/upgrade_button");
			// The upgrade takes all 60 of the remaining wood.
			Assert.Equal("0", text("level_ui/top/wood_text"));
			Assert.Equal("10", text("level_ui/top/stone_text"));
			Engine.Frame();
			// The next step also wants a decor item.
			Assert.False(button("build_place/Canvas/upgrade_button").interactable);

			click("build_place/Canvas/break_button");
			// Breaking the building gives 40 wood back, taking the total from 0 to 40.
			Assert.Equal("40", text("level_ui/top/wood_text"));
			Assert.False(find("build_place/Canvas").GetComponent<Canvas>().enabled);
			// Once broken, the plot opens the build panel again.
			click("build_place");
			waitFor(() => shown(panel + "build_mill"));
		}
	}
}
