/*
 * Drives the main-menu extras screens, the strategy guide and the puzzle picture. Each test calls
 * open, which loads the menu and can pad the guide's task XML with text on both ends. It then sets
 * puzzle_part8 on the current profile and clicks through extras to the chosen button. The guide
 * tests go from the settings list into the paged level list and check the task, advice and
 * strategy texts. The puzzle test checks which covers exist and the tip each one shows.
 */
using game;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	public class ExtrasTests : GameTest
	{
		/// <summary>
		/// G is the guide panel root, L the level list inside it and Z the puzzle panel; each ends
		/// with a slash so child names can be appended directly.
		/// </summary>
		const string G = "Canvas/guide_panel/", L = G + "levels_list/", Z = "Canvas/puzzle_panel/";

		static string text(string path) => find(path).GetComponent<Text>().text;
		static bool live(string path) => find(path).GetComponent<Button>().interactable;
		static void click(string path) => Engine.Click(find(path));

		void open(string button, string blank_line = "")
		{
			load("MainMenuScene");
			// GetComponentsInChildren with true also searches inactive children, since the guide
			// panel is hidden until it is opened; [0] takes the first match.
			CStrategyGuide guide = find("Canvas").GetComponentsInChildren<CStrategyGuide>(true)[0];
			// The TextAsset is replaced before the panel opens, so the guide parses the padded
			// text; with the default empty blank_line the content is unchanged.
			guide.LevelsTasksXML = new TextAsset(blank_line + guide.LevelsTasksXML.text + blank_line);
			// The puzzle test expects cover_8 to be gone, so this profile value is what marks
			// piece 8 as found.
			CProfileManager.Instance.current_profile.setProperty("puzzle_part8", 1);
			click("Canvas/main_panel/extras_button");
			click("Canvas/extras_panel/" + button);
			// One frame lets the opened panel run its setup before the asserts look at it.
			Engine.Frame();
		}

		[Fact]
		public void GuideShowsALevelsScreenshotTasksAdviceAndStrategy()
		{
			// The task file starts and ends with a blank line.
			open("guide_button", "\r\n");
			Assert.Null(GameObject.Find(L));
			click(G + "settings_list/extra_button");
			Assert.Null(GameObject.Find(G + "settings_list"));
			Assert.Equal("Level 1(A)", text(L + "level_button1/Text"));
			click(L + "level_button5");
			Assert.Equal("Construct 3 buildings\nGather 300 wood\n", text(G + "scroll_strings/tasks_text"));
			Assert.Equal("Save for the houses before upgrading.\n", text(G + "scroll_strings/advice_text"));
			Assert.Equal("1.Build the first house.\n2.The sun speeds up the harvest.\n", text(G + "scroll_strings/strategy_text"));
			Image shot = find(G + "level_image").GetComponent<Image>();
			Assert.True(shot.enabled);
			Assert.Equal("5", shot.sprite.name);
			click(L + "level_sets_button");
			find(G + "settings_list/collect_button");
		}

		[Fact]
		public void GuideListPagesByTenAndFollowsTheLevelSteps()
		{
			open("guide_button");
			click(G + "settings_list/normal_button");
			Assert.False(live(L + "previous_list_button"));
			// Pages hold ten levels, so five clicks move from the page starting at Level 1 to the
			// last page, which holds only 41 and 42.
			for (int i = 0; i < 5; i++) {
				click(L + "next_list_button");
			}
			Assert.Equal("Level 41", text(L + "level_button1/Text"));
			Assert.Equal("Level 42", text(L + "level_button2/Text"));
			Assert.Equal("", text(L + "level_button3/Text"));
			Assert.False(live(L + "level_button3"));
			Assert.False(live(L + "next_list_button"));

			// Level 41 is first on its page, so stepping back to level 40 crosses a page boundary
			// and the list shows the page starting at 31 again.
			click(L + "level_button1");
			click(L + "previous_level_button");
			Assert.Equal("Level 31", text(L + "level_button1/Text"));
			Assert.True(live(L + "next_list_button"));
			click(L + "next_level_button");
			Assert.Equal("Level 41", text(L + "level_button1/Text"));
			click(L + "level_button2");
			Assert.False(live(L + "next_level_button"));
			Assert.Equal("Earn 2150 repute\nCollect 2150 gold\n", text(G + "scroll_strings/tasks_text"));
		}

		[Fact]
		public void PuzzleCoversHideFoundPiecesAndNameTheLevelThatHidesEachPiece()
		{
			open("puzzle_button");
			Assert.Null(GameObject.Find(Z + "cover_8"));
			find(Z + "cover_110");
			// Each pair is a cover name and the level label its tip must name, for example
			// cover_104 with 4(A).
			string[][] labels = { new[] { "cover_3", "3" }, new[] { "cover_104", "4(A)" }, new[] { "cover_1007", "7(B)" } };
			foreach (string[] l in labels) {
				Engine.PointerOver(find(Z + l[0]));
				Assert.Equal("Finish level " + l[1] + " to find this piece.", text(Z + "Tip/Text"));
			}
			// Moving the pointer off the covers onto the close button must remove the tip object.
			Engine.PointerOver(find(Z + "close_button"));
			Assert.Null(GameObject.Find(Z + "Tip"));
		}
	}
}
