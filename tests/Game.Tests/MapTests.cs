/*
 * Checks the map's skill panel. Experience from levels is summed, the bar animates up from the
 * last shown value, and each threshold passed offers a choice of two skills. The choice is saved
 * to the profile before the back button opens. mapOf builds a saved player with the given profile
 * values and loads the map. saved reloads that player from disk and reads one key, so the asserts
 * see what was written, not what is held in memory.
 */
using game;
using Scenes;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	public class MapTests : LevelTest
	{
		const string P = "Canvas/map/skill_panel/";

		// A saved player with these profile values, then the map.
		void mapOf(params (string key, int value)[] values)
		{
			Persistent.build();
			CProfileManager.Instance.createProfile("tester");
			foreach (var v in values) {
				CProfileManager.Instance.current_profile.setProperty(v.key, v.value);
			}
			// The values are saved before the map loads, so the later reloads in saved start from
			// them.
			CProfileManager.Instance.saveProfile();
			load("MapScene");
		}

		static bool backOpen() => find(P + "back_button").GetComponent<Button>().interactable;
		static int saved(string key)
		{
			// Loading replaces current_profile, so the read that follows returns the saved value.
			Assert.Equal(READ_PROFILE_RESULT.READ_SUCCESS, CProfileManager.Instance.loadProfile("tester", 0));
			return CProfileManager.Instance.current_profile.getProperty(key);
		}

		[Fact]
		public void level1WonOffersTwoSkillsAndTheChoiceIsSavedBeforeBackOpens()
		{
			startLevel();
			playToEnd();
			Engine.Key(KeyCode.Escape);
			click("level_ui/in_game_menu/buttons/map_button");
			click("level_ui/in_game_menu/simple_panel/yes_button");
			waitFor(() => Application.loadedLevelName == "MapScene");
			Engine.Frame();
			// Back stays locked while the bar fills and a choice is pending.
			Assert.False(backOpen());
			// A little over two seconds lets the bar fill and the choice appear.
			Engine.Run(2.2f);
			string left = P + "choice_buttons_panel/left_choice_button/";
			Assert.Equal("Storm keeper", text(left + "title"));
			Assert.Equal("Rain and storm last 10% longer.", text(left + "text"));
			Assert.Equal("skill1_bronze", find(left + "skill_image").GetComponent<Image>().sprite.name);
			Assert.Equal("Swift feet", text(P + "choice_buttons_panel/right_choice_button/title"));

			Engine.PointerOver(find(P + "skills/skill4"));
			Assert.Equal("Extra time", text(P + "Tip/Name"));
			Assert.Equal("10% more bonus time.", text(P + "Tip/Text"));
			Engine.PointerOver(find(P + "exp_bar"));
			Assert.Null(GameObject.Find(P + "Tip"));

			Engine.Click(find(left));
			Assert.Null(GameObject.Find(P + "choice_buttons_panel"));
			Assert.True(backOpen());
			// After the choice, the counter shows the next threshold, 15.
			Assert.Equal("10 / 15", text(P + "current_exp"));
			Assert.Equal(1, saved("skill1_level"));
			Assert.Equal(10, saved("skill1_percent"));
			Engine.Click(find(P + "back_button"));
			Assert.Null(GameObject.Find("skill_panel"));

			load("level1");
			Engine.Run(0.2f);
			// The chosen 10 percent is carried into the next level's hero skills.
			Assert.Equal(10, find("level_ui/hero_skills").GetComponent<CInGameHeroSkills>().rain_shtorm_timer_percent);
		}

		[Fact]
		public void mapHintShowsOnFirstVisitAndOnceMoreAfterTheFirstMedal()
		{
			mapOf();
			find(P + "hint");
			load("MapScene");
			Assert.Null(GameObject.Find(P + "hint"));
			CProfileManager.Instance.current_profile.setProperty("level1_medal", 1);
			load("MapScene");
			find(P + "hint");
			load("MapScene");
			Assert.Null(GameObject.Find(P + "hint"));
		}

		[Fact]
		public void experienceSumsTheThreeLevelRangesAndTheBarRisesFromTheLastShownValue()
		{
			// Only level1, level42, level118 and level1015 count, giving 1+2+3+3 = 9; level100 and
			// the keys just past each range end hold 500 and must be left out.
			mapOf(("level1_exp", 1), ("level42_exp", 2), ("level43_exp", 500), ("level100_exp", 500), ("level118_exp", 3),
				("level119_exp", 500), ("level1015_exp", 3), ("level1016_exp", 500), ("last_save_exp_count", 5));
			// The bar starts from the last shown value, 5, and may already have moved one step.
			int shown = int.Parse(text(P + "current_exp").Split(' ')[0]);
			Assert.InRange(shown, 5, 6);
			Engine.Run(2.1f);
			Assert.Equal("9 / 10", text(P + "current_exp"));
			// 9 of 10 fills 0.9 of the bar, compared to three decimal places.
			Assert.Equal(0.9f, find(P + "exp_bar").GetComponent<Image>().fillAmount, 3);
			Assert.True(backOpen());
			Assert.Equal(9, saved("last_save_exp_count"));
		}

		[Fact]
		public void theLastThresholdOffersOneChoiceAndNoMore()
		{
			// With 100 exp, threshold index 2 already passed and two skills at level 1, only one
			// threshold remains.
			mapOf(("level1_exp", 100), ("last_exp_level_index", 2), ("skill1_level", 1), ("skill2_level", 1));
			Engine.Run(2.2f);
			Engine.Click(find(P + "choice_buttons_panel/left_choice_button"));
			Engine.Run(2.2f);
			Assert.Null(GameObject.Find(P + "choice_buttons_panel"));
			Assert.True(backOpen());
			// The index moves to 3, and a later visit offers nothing more while the bar stays full
			// at 100 / 100.
			Assert.Equal(3, saved("last_exp_level_index"));

			load("MapScene");
			Engine.Run(2.2f);
			Assert.Null(GameObject.Find(P + "choice_buttons_panel"));
			Assert.True(backOpen());
			Assert.Equal("100 / 100", text(P + "current_exp"));
		}

		[Fact]
		public void thresholdsPassedAtOnceOfferOneChoiceEachAndRefillTheChosenSlot()
		{
			// 20 exp passes two thresholds at once, so two choices follow one another; skill1,
			// already at level 1 with 10 percent, is offered at 20 percent with the silver image.
			mapOf(("level1_exp", 20), ("skill1_level", 1), ("skill1_percent", 10));
			Engine.Run(2.2f);
			string left = P + "choice_buttons_panel/left_choice_button/";
			Assert.Equal("Rain and storm last 20% longer.", text(left + "text"));
			Assert.Equal("skill1_silver", find(left + "skill_image").GetComponent<Image>().sprite.name);
			Engine.Click(find(left));
			find(P + "skills/skill1/image_silver");
			Assert.Null(GameObject.Find(P + "skills/skill1/image_bronze"));
			// Back stays locked because the second choice is still to come.
			Assert.False(backOpen());

			Engine.Run(2.2f);
			Assert.Equal("Harvest", text(left + "title"));
			Engine.Click(find(P + "choice_buttons_panel/right_choice_button"));
			Assert.True(backOpen());
			Assert.Equal("20 / 100", text(P + "current_exp"));
			// Expected saves are skill1 raised to level 2 at 20 percent, skill2 new at level 1,
			// two thresholds passed and 20 as the last shown exp.
			Assert.Equal(2, saved("skill1_level"));
			Assert.Equal(20, saved("skill1_percent"));
			Assert.Equal(1, saved("skill2_level"));
			Assert.Equal(3, saved("left_skill_index"));
			Assert.Equal(4, saved("right_skill_index"));
			Assert.Equal(2, saved("last_exp_level_index"));
			Assert.Equal(20, saved("last_save_exp_count"));
		}
	}
}
