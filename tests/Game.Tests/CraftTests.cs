/*
 * Tests the craft panel on level 3. A recipe's button becomes usable only when every resource and
 * item it needs is at hand, and crafting pays those costs and gives the item. The gold rain
 * instead works a dry field and then waits 8 s, and a one-shot recipe hides its button. The
 * inventory is read through the cell helper, and crafts are counted into the profile by
 * saveResults.
 */
using game;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	public class CraftTests : Level3Test
	{
		const string panel = "level_ui/craft_panel/craft_button_";

		// The count the inventory shows for an item, or null when it has no cell.
		static string cell(string item)
		{
			// Looks only at active cells that have an icon whose sprite name matches; any other
			// cells are skipped.
			foreach (Transform c in find("level_ui/inventory").transform) {
				GameObject icon = CommonIncludes.getChildGameObject(c.gameObject, "icon");
				if (c.gameObject.activeSelf && icon != null && icon.GetComponent<Image>().sprite.name == item) {
					return CommonIncludes.getChildGameObject(c.gameObject, "text").GetComponent<Text>().text;
				}
			}
			return null;
		}

		/// <summary>
		/// Sends a worker to the rock and waits until the inventory shows 7 crystals. The extra
		/// frame lets the craft buttons refresh.
		/// </summary>
		void fetchCrystals()
		{
			click("crystal_rock");
			waitFor(() => cell("crystals") == "7");
			Engine.Frame();
		}

		[Fact]
		public void CraftButtonsPayAndGiveTheItemOrTheGoldWeather()
		{
			play();
			Button lamp = button(panel + "lamp"), rain = button(panel + "craft_rain"), wave = button(panel + "craft_wave");
			click("altar");
			fetchCrystals();
			// The worker at the altar brings a craft_wave item, which the wave recipe needs.
			waitFor(() => cell("craft_wave") == "1");
			Engine.Frame();
			Assert.True(lamp.interactable && rain.interactable && wave.interactable);

			Engine.PointerOver(lamp.gameObject);
			Assert.Equal("Lamp", text("level_ui/bubble/title"));
			Assert.Equal("40", text("level_ui/bubble/need/count0"));
			Assert.Equal("2", text("level_ui/bubble/need/count1"));
			Assert.Equal("1", text("level_ui/bubble/income/count0"));
			Engine.Click(lamp.gameObject);
			// The lamp costs 40 wood and 2 crystals: wood goes from 150 to 110 and crystals from 7
			// to 5.
			Assert.Equal("110", text("level_ui/top/wood_text"));
			Assert.Equal("5", cell("crystals"));
			Assert.Equal("1", cell("lamp"));

			// The gold rain works the dry field; then the button waits 8 s.
			Engine.Click(rain.gameObject);
			Assert.Equal("90", text("level_ui/top/gold_text"));
			Engine.Run(4);
			Assert.True(find("field/green_image").GetComponent<SpriteRenderer>().enabled);
			// The rain button is still off at 4 s and back on at 8.5 s, so the wait is 8 s.
			Assert.False(rain.interactable);
			Engine.Run(4.5f);
			Assert.True(rain.interactable);

			// A one-shot recipe hides its button.
			Engine.Click(wave.gameObject);
			Assert.False(shown(panel + "craft_wave"));
			// The wave uses up the crystals that were left, and their cell goes away.
			Assert.Null(cell("crystals"));
			Assert.Equal("50", text("level_ui/top/food_text"));

			CInGameAwards.Instance.saveResults();
			// Three crafts were made, the lamp, the rain and the wave, and saveResults puts that
			// count in the profile.
			Assert.Equal(3, profile.getProperty("craft_ready"));

			// With no dry field left the gold rain still plays.
			Engine.Click(rain.gameObject);
			Assert.True(shown("weather_controller/base_rain"));
		}

		[Fact]
		public void CraftNeedsEveryResourceAndItem()
		{
			play();
			Button lamp = button(panel + "lamp");
			Assert.False(lamp.interactable);
			fetchCrystals();
			Assert.True(lamp.interactable);

			// Upgrades spend the wood down to 20, under the lamp's 40.
			click("house/Canvas/upgrade_button");
			click("house/Canvas/upgrade_button");
			click("workshop/Canvas/upgrade_button");
			click("workshop/Canvas/upgrade_button");
			Assert.Equal("20", text("level_ui/top/wood_text"));
			Assert.False(lamp.interactable);
			// A click on a button that can't be used does nothing: the crystals stay at 7 and no
			// lamp appears.
			Engine.Click(lamp.gameObject);
			Assert.Equal("7", cell("crystals"));
			Assert.Null(cell("lamp"));
		}
	}
}
