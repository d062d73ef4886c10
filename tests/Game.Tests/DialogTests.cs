/*
 * Tests the level 3 opening dialog. It stops time while open, shows names, portraits and the
 * speaker's bubble, and moves to the next line on any click. Lines longer than 150 characters are
 * split into parts shown one after another. The line helper reads whichever bubble is visible.
 */
using System.Collections.Generic;
using game;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	public class DialogTests : Level3Test
	{
		const string panel = "level_ui/dialog_panel/";

		// The shown line, from the bubble of whoever speaks.
		static string line()
		{
			// The left bubble is read when shown; otherwise the right bubble is read.
			return text(panel + (shown(panel + "bubble_left") ? "bubble_left/text" : "bubble_right/text"));
		}

		static string portrait(string side)
		{
			return find(panel + "pers_" + side).GetComponent<Image>().sprite.name;
		}

		[Fact]
		public void DialogPausesTheLevelAndShowsItsLinesInTurn()
		{
			open();
			// A timeScale of 0 pauses the level while the dialog is open.
			Assert.Equal(0, Time.timeScale);
			Assert.Equal("Elder", text(panel + "left_pers_name"));
			Assert.Equal("Smith", text(panel + "right_pers_name"));
			Assert.Equal("elder", portrait("left"));
			Assert.Equal("smith_happy", portrait("right"));
			Assert.True(shown(panel + "bubble_left"));
			Assert.Equal("Welcome to the valley, friend. The old town needs hands and light.", line());

			// A click anywhere advances; the level is blocked, so no worker goes to the rock.
			click("crystal_rock");
			Assert.False(marker("crystal_rock", "marker_V"));
			Assert.False(shown(panel + "bubble_left"));
			Assert.Equal("The storms took the roofs and a thief took the tools. We can mend it all, but first we need lamps for the dark nights.", line());
			click(panel + "bubble_right");
			// The leading space shows that this part continues the same line after a cut.
			Assert.Equal(" Bring crystals from the rock and wood for the frames, and the old man by the road will see again.", line());
			click(panel + "bubble_right");
			Assert.True(shown(panel + "bubble_left"));
			Assert.StartsWith("Take crystals", line());
			// Four clicks on the portrait step through the parts that remain.
			for (int i = 0; i < 4; i++) {
				click(panel + "pers_left");
			}
			Assert.Equal("Then let us begin.", line());
			Assert.Equal(0, Time.timeScale);
			click(panel + "pers_left");
			Assert.False(shown("level_ui/dialog_panel"));
			// Closing the last line brings timeScale back to 1.
			Assert.Equal(1, Time.timeScale);
		}

		// Past 150 characters a line is cut at its last sentence end, else at a comma, else at a space with "...";
		// the rest follows on the next click.
		[Fact]
		public void LongLinesAreCutAt150Characters()
		{
			open();
			List<string> shown_parts = new List<string>();
			// Collects each part shown until the panel closes.
			while (shown("level_ui/dialog_panel")) {
				shown_parts.Add(line());
				click(panel + "pers_left");
			}
			Assert.Equal(8, shown_parts.Count);
			foreach (string part in shown_parts) {
				// The limit is 153, which is 150 plus the "..." added when a line is cut at a
				// space.
				Assert.True(part.Length <= 153, part);
			}
			Assert.EndsWith("the dark nights.", shown_parts[1]);
			// Cut at a comma, the part keeps the comma, and the next part starts with the space
			// that followed it.
			Assert.Equal("Take crystals from the rock and wood from the old trees, bring a prayer to the altar and a bucket to the well,", shown_parts[3]);
			Assert.Equal(" and chase the thief away from the workshop before he takes the last of our tools", shown_parts[4]);
			Assert.EndsWith(" wants the lamps for himself...", shown_parts[5]);
			Assert.Equal("and for his friends in the hills", shown_parts[6]);
		}
	}
}
