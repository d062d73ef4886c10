using game;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class BuildingScriptTests : Level3Test
	{
		static string sprite(string path)
		{
			return find(path).GetComponent<SpriteRenderer>().sprite.name;
		}

		[Fact]
		public void UpgradeButtonsRebuildTheHouseAndImproveTheWorkshop()
		{
			play();
			// The house: each paid step gives its income and moves on; the last one finishes it.
			hover("house/Canvas/upgrade_button");
			Assert.Equal("Upgrade the building", text("level_ui/bubble/title"));
			Assert.Equal("30", text("level_ui/bubble/need/count0"));
			click("house/Canvas/upgrade_button");
			Assert.Equal("120", text("level_ui/top/wood_text"));
			Assert.Equal("10/50", text("level_ui/top/repute_text"));
			click("house/Canvas/upgrade_button");
			Assert.Equal("80", text("level_ui/top/stone_text"));
			Assert.Equal("160", text("level_ui/top/gold_text"));
			Assert.Equal("30/50", text("level_ui/top/repute_text"));
			Assert.False(shown("house/Canvas/upgrade_button"));
			Assert.True(shown("house/main_image"));

			// The workshop: two steps of +5 gold; the thief takes the last one back, then all.
			hover("workshop/Canvas/upgrade_button");
			Assert.Equal("20", text("level_ui/bubble/need/count0"));
			click("workshop/Canvas/upgrade_button");
			Assert.Equal("60", text("level_ui/top/wood_text"));
			Assert.Equal("15", bubble("workshop", "income/count0"));
			// Hidden and shown again, the image keeps its step.
			find("workshop/upgrade_image").SetActive(false);
			find("workshop").transform.Find("upgrade_image").gameObject.SetActive(true);
			Assert.Equal("workshop1", sprite("workshop/upgrade_image"));
			click("workshop/Canvas/upgrade_button");
			Assert.Equal("20", bubble("workshop", "income/count0"));
			Assert.Equal("workshop2", sprite("workshop/upgrade_image"));
			Assert.False(shown("workshop/Canvas/upgrade_button"));
			click("thief");
			Assert.Equal("15", bubble("workshop", "income/count0"));
			Assert.Equal("workshop1", sprite("workshop/upgrade_image"));
			click("thief");
			Assert.Equal("10", bubble("workshop", "income/count0"));

			// Its work sound is one of its two variants.
			Assert.Null(find("workshop").GetComponent<CRandomSound>());
			Assert.Contains(find("workshop").GetComponent<CUniversalObject>().config.arr_stage[0].sound.name, new[] { "workshop1", "workshop2" });
		}

		// While worked it keeps its 5 goods; then every income but repute gets 5 more, and no goods are given.
		[Fact]
		public void StoragePaysItsGoodsToEveryIncome()
		{
			play();
			click("storage");
			CUniversalObject storage = find("storage").GetComponent<CUniversalObject>();
			waitFor(() => storage.is_object_work);
			Engine.Frame();
			Assert.Empty(storage.config.arr_stage[0].income.income_object);
			waitFor(() => !storage.is_object_work);
			Engine.Frame();
			CResource bonus = CLevelController.Instance.bonus_income_resource;
			Assert.Equal(new[] { 5, 5, 5, 5, 0 }, new[] { bonus.food, bonus.wood, bonus.gold, bonus.stone, bonus.repute });
			Assert.Equal("15", bubble("workshop", "income/count0"));
			Assert.Equal(0, CLevelController.Instance.getInventoryObjectCount("goods"));
		}

		// The draw stage counts its finishes: every third goes to the treasure stage, which shows the found artefact.
		[Fact]
		public void EveryThirdDrawFindsTheTreasure()
		{
			play();
			CObjectConfig well = find("well").GetComponent<CUniversalObject>().config;
			int[] stages = new int[7];
			for (int i = 0; i < 7; i++) {
				click("well");
				stages[i] = well.current_stage;
				if (i == 2) {
					Assert.Equal("Something glitters in the well", bubble("well"));
					Assert.False(shown("level_ui/artef_found"));
				}
			}
			Assert.Equal(new[] { 1, 1, 2, 1, 1, 1, 2 }, stages);
			Assert.Equal("Lucky horseshoe", text("level_ui/artef_found/artef_name"));
			Assert.Equal("artef7", find("level_ui/artef_found/artef").GetComponent<UnityEngine.UI.Image>().sprite.name);
		}
	}
}
