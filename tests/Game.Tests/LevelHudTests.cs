/*
 * Checks the level1 top bar right after a timed start, covering the four starting resources,
 * repute out of 35 and the level number. In timed play the timer background and gold bar are
 * shown. Reloading at difficulty 1 swaps in the no-timer background and hides the gold bar.
 */
using Xunit;

namespace Game.Tests
{
	public class LevelHudTests : LevelTest
	{
		[Fact]
		public void HudShowsStartResourcesLevelAndReputeAndRelaxSwapsTheTimerBars()
		{
			startLevel();
			Assert.Equal("50", text("level_ui/top/food_text"));
			Assert.Equal("100", text("level_ui/top/wood_text"));
			Assert.Equal("50", text("level_ui/top/gold_text"));
			Assert.Equal("50", text("level_ui/top/stone_text"));
			Assert.Equal("0/35", text("level_ui/top/repute_text"));
			Assert.Equal("Level 1", text("level_ui/top/level_number_text"));
			Assert.True(shown("level_ui/top/bg_top_timer"));
			Assert.False(shown("level_ui/top/bg_top_no_timer"));
			Assert.True(shown("level_ui/timing/gold_bar"));

			// The level is loaded again after the change so the new difficulty takes effect.
			profile.setProperty("difficulty", 1);
			load("level1");
			Assert.False(shown("level_ui/top/bg_top_timer"));
			Assert.True(shown("level_ui/top/bg_top_no_timer"));
			Assert.False(shown("level_ui/timing/gold_bar"));
		}
	}
}
