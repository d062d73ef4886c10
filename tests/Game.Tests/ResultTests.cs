/*
 * Plays level 1 to its end, then reads the result panel and the saved profile: medal, next-level
 * unlock, experience and award counters. The medal follows how much of the level's gold time is
 * left. A worse result leaves a better stored medal in place.
 */
using game;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	public class ResultTests : LevelTest
	{
		const string panel = "level_ui/level_result_panel/";

		static string medal()
		{
			// The medal is told apart by the name of its sprite.
			return find(panel + "medal").GetComponent<Image>().sprite.name;
		}

		[Fact]
		public void ResultPanelShowsTheLevelAndSavesMedalUnlockAndExperience()
		{
			startLevel();
			playToEnd();
			Assert.Equal("Level 1", text(panel + "title"));
			Assert.StartsWith("Time: 0:", text(panel + "time_text"));
			Assert.Equal("Resources collected: 40", text(panel + "resource_text"));
			Assert.Equal("Buildings constructed: 1", text(panel + "buildings_text"));
			Assert.Equal("level_flag_gold", medal());
			Assert.Equal("Excellent! A gold medal!", text(panel + "congrats_text"));
			Assert.False(find(panel + "awards/award1").GetComponent<Image>().enabled);

			CProfileManager.Instance.loadProfile("tester", 0);
			// 3 is gold; level 2, not yet played, reads -1.
			Assert.Equal(3, profile.getProperty("level1_medal"));
			Assert.Equal(-1, profile.getProperty("level2_medal"));
			Assert.Equal(10, profile.getProperty("level1_exp"));
			Assert.Equal(35, profile.getProperty("level1_max_exp"));
			Assert.Equal(1, profile.getProperty("building_ready"));
			Assert.Equal(40, profile.getProperty("wood_ready"));
		}

		[Fact]
		public void GoldBarDrainsToSilverAndTheBestMedalIsKept()
		{
			startLevel();
			profile.setProperty("level1_medal", 3);
			profile.setProperty("level2_medal", 2);
			float gold = CLevelsConfig.Instance.getGoldTime(1);
			Image bar = find("level_ui/timing/gold_bar").GetComponent<Image>();
			// Half the gold time drains the gold bar to about half. One second past the whole of
			// it, the gold bar is hidden and the silver bar shown.
			Engine.Run(gold / 2);
			Assert.InRange(bar.fillAmount, 0.45f, 0.55f);
			Engine.Run(gold / 2 + 1);
			Assert.False(shown("level_ui/timing/gold_bar"));
			Assert.True(shown("level_ui/timing/silver_bar"));

			playToEnd();
			Assert.Equal("level_flag_silver", medal());
			CProfileManager.Instance.loadProfile("tester", 0);
			Assert.Equal(3, profile.getProperty("level1_medal"));
			Assert.Equal(2, profile.getProperty("level2_medal"));
		}

		[Fact]
		public void CollectorBuildShowsTheAwardMedalsEarned()
		{
			startLevel();
			CGameController.Instance.COLLECTOR_MODE = true;
			// With 9 already counted, the level's one building lights award1 but not award2 and
			// marks the bronze award as shown. The first test counts 1 building from a fresh
			// profile.
			profile.setProperty("building_ready", 9);
			playToEnd();
			Assert.True(find(panel + "awards/award1").GetComponent<Image>().enabled);
			Assert.False(find(panel + "awards/award2").GetComponent<Image>().enabled);
			Assert.Equal(1, profile.getProperty("building_ready_bronze_is_show"));
		}
	}
}
