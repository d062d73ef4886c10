/*
 * Tests the cutscenes: slides advance on a click or on their timer, and each slide sets the music
 * volume. The skip button jumps to the ending part, and after the last slide the scene manager
 * queues the next level. The nag screen's text and menu button are checked as well.
 */
using game;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	public class CartoonTests : GameTest
	{
		/// <summary>
		/// Reads the volume of the second AudioSource under the sound manager, which these tests
		/// treat as the music.
		/// </summary>
		static float music => CSoundManager.Instance.GetComponentsInChildren<AudioSource>()[1].volume;
		/// <summary>
		/// True while the slide object can be found by path; a hidden or destroyed slide gives
		/// false.
		/// </summary>
		static bool slide(string part, int n) => GameObject.Find("Canvas/" + part + "/scene" + n) != null;
		static string text(string path) => find(path).GetComponent<Text>().text;

		/// <summary>
		/// Steps up to 300 frames before failing; the message's 10 s assumes 30 frames a second.
		/// </summary>
		static void waitForScene(string name)
		{
			for (int frame = 0; Application.loadedLevelName != name; frame++) {
				Assert.True(frame < 300, "no " + name + " after 10 s");
				Engine.Frame();
			}
		}

		[Fact]
		public void AllCartoonFromTheMenuAdvancesOnClickOrTimeAndSkipsToItsEnding()
		{
			load("MainMenuScene");
			Engine.Click(find("Canvas/main_panel/extras_button"));
			Engine.Click(find("Canvas/extras_panel/cartoon_button"));
			waitForScene("AllCartoon");
			Engine.Frame();
			Assert.Equal("Long ago the weather spirits left the valley.", text("Canvas/Text"));
			Assert.True(slide("cartoon", 1));
			// The first slide plays the music at 0.4 and the second at full volume, so the volume
			// is set per slide.
			Assert.Equal(0.4f, music, 3);

			Engine.Click(find("Canvas/Text"));
			Assert.Equal("Storms and droughts took the towns one by one.", text("Canvas/Text"));
			Assert.False(slide("cartoon", 1));
			Assert.True(slide("cartoon", 2));
			Assert.Equal(1f, music, 3);

			// The second slide is still shown at 9.5 s and replaced by 10.1 s, which puts its
			// timer at about 10 s.
			Engine.Run(9.5f);
			Assert.True(slide("cartoon", 2));
			Engine.Run(0.6f);
			Assert.True(slide("cartoon", 3));
			Assert.Equal(0.4f, music, 3);

			Engine.Click(find("Canvas/skip_button"));
			Engine.Frame();
			// Skipping removes the whole cartoon group and shows the first slide of cartoon_end.
			Assert.Null(GameObject.Find("Canvas/cartoon"));
			Assert.True(slide("cartoon_end", 1));
			Assert.Equal("And so the story begins.", text("Canvas/Text"));
		}

		[Fact]
		public void AfterTheLastSlideTheCartoonMovesToItsNextScene()
		{
			load("cartoon1");
			Engine.Click(find("Canvas/Text"));
			Assert.Equal("But dark clouds gather over the hills.", text("Canvas/Text"));
			Engine.Click(find("Canvas/Text"));
			// A click on the last slide goes through LoadingScene, with level2 queued as the next
			// scene.
			Assert.Equal("LoadingScene", Application.loadedLevelName);
			Assert.Equal("level2", CSceneManager.Instance.next_scene);

			load("cartoon2");
			Engine.Click(find("Canvas/skip_button"));
			Engine.Frame();
			Assert.Equal("On to the river!", text("Canvas/Text"));
			Engine.Click(find("Canvas/Text"));
			Assert.Equal("level3", CSceneManager.Instance.next_scene);
		}

		[Fact]
		public void NagScreenShowsItsTextAndLeadsBackToTheMenu()
		{
			load("NagScreen");
			Assert.Equal("Thank you for playing the demo! The full game has many more levels.", text("Canvas/nag_text"));
			Engine.Click(find("Canvas/menu_button"));
			waitForScene("MainMenuScene");
		}
	}
}
