/*
 * Checks the level inventory bar in level1: clicking the crystal rock fills the first slot with
 * two crystals, and clicking it again spends them and empties the slot.
 */
using game;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	public class InventoryTests : LevelTest
	{
		[Fact]
		public void ItemsFillTheSlotsAndSpendingEmptiesThem()
		{
			startLevel();
			// Hidden and shown again, the bar keeps its slots.
			find("level_ui/inventory").SetActive(false);
			// Once inactive, the bar can no longer be found by GameObject.Find, so it is reached
			// through its parent's transform, which also finds inactive children.
			find("level_ui").transform.Find("inventory").gameObject.SetActive(true);
			Assert.False(shown("level_ui/inventory/cell0"));
			click("crystal_rock");
			waitFor(() => shown("level_ui/inventory/cell0"));
			Assert.Equal("2", text("level_ui/inventory/cell0/text"));
			Assert.Equal("crystals", find("level_ui/inventory/cell0/icon").GetComponent<Image>().sprite.name);
			// The hidden rag is held but takes no slot.
			Assert.Equal(1, CLevelController.Instance.getInventoryObjectCount("rag"));
			Assert.False(shown("level_ui/inventory/cell1"));

			// The second click on the rock uses up both crystals, so the slot hides and the count
			// drops to 0.
			click("crystal_rock");
			Assert.False(shown("level_ui/inventory/cell0"));
			Assert.Equal(0, CLevelController.Instance.getInventoryObjectCount("crystals"));
		}
	}
}
