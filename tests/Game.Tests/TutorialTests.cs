using game;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class TutorialTests : Level3Test
	{
		[Fact]
		public void HintsShowOnTheirConditionsAndHideOnClickOrWhenTurnedOff()
		{
			play();
			Assert.False(shown("level_ui/hint"));
			Engine.Run(1.1f);
			Assert.Equal("Send a worker to the workshop.", text("level_ui/hint/text"));
			Vector3 over = Camera.main.WorldToScreenPoint(find("workshop").transform.position) - new Vector3(640, 360);
			Assert.Equal((Vector2)over, find("level_ui/hint").GetComponent<RectTransform>().anchoredPosition);
			click("level_ui/hint");
			Assert.False(shown("level_ui/hint"));

			// The next one waits for two crystals in the inventory.
			Engine.Run(6);
			Assert.False(shown("level_ui/hint"));
			click("crystal_rock");
			waitFor(() => shown("level_ui/hint"));
			Assert.Equal("Make a lamp from the crystals.", text("level_ui/hint/text"));
			Assert.Equal(find("level_ui/craft_panel").transform.position, find("level_ui/hint").transform.position);
			click("level_ui/top/menu_button");
			click("level_ui/in_game_menu/buttons/settings_button");
			click("level_ui/in_game_menu/settings_panel/hints_toggle");
			Assert.False(shown("level_ui/hint"));
			Assert.False(profile.isShowHint);
		}

		// The lamp hint is next, and waits for two crystals.
		static void lampHintWaitsForTheCrystals()
		{
			Assert.False(shown("level_ui/hint"));
			click("crystal_rock");
			waitFor(() => shown("level_ui/hint"));
			Assert.Equal("Make a lamp from the crystals.", text("level_ui/hint/text"));
		}

		// A hint whose finish counts are met on the map and in the inventory at once hides only itself.
		[Fact]
		public void AHintMetTwiceInOneFrameMovesOnByOne()
		{
			play();
			find("level_ui/tutorial").GetComponent<CTutorial>().hints[0].finish_object_name = "crystals";
			Engine.Run(1.2f);
			lampHintWaitsForTheCrystals();
		}

		// A hint with nothing to point at, whose start counts are met twice at once, lets the next one wait.
		[Fact]
		public void AHintWithNoTargetShownTwiceInOneFrameLeavesTheNextWaiting()
		{
			play();
			TutorialHint work = find("level_ui/tutorial").GetComponent<CTutorial>().hints[0];
			work.start_object_name = "crystals";
			work.hint_object = null;
			Engine.Run(2);
			lampHintWaitsForTheCrystals();
		}

		// The exclamation and the old man (sitting, -1, or standing, 1) follow whether his lamp can be brought.
		[Fact]
		public void ExclamationAndOldManFollowTheLamp()
		{
			play();
			SpriteRenderer mark = find("old_man/exclamation").GetComponent<SpriteRenderer>();
			Animator man = find("old_man/image").GetComponent<Animator>();
			Assert.Equal(0, mark.color.a);
			Assert.Equal(-1, man.GetInteger("stand_sit"));
			click("crystal_rock");
			waitFor(() => button("level_ui/craft_panel/craft_button_lamp").interactable);
			click("level_ui/craft_panel/craft_button_lamp");
			Engine.Frame();
			Assert.Equal(1, mark.color.a);
			Assert.Equal(1, man.GetInteger("stand_sit"));

			// Sent for: the lamp is taken, he keeps standing while the worker comes.
			click("old_man");
			Engine.Frame();
			Assert.Equal(0, mark.color.a);
			Assert.Equal(1, man.GetInteger("stand_sit"));
		}
	}
}
