/*
 * Tests the start-up chain: logos on LogoScene fade in and out, a key press moves on to
 * LoadingScene, and its progress bar fills before MainMenuScene opens. The second test checks that
 * the switch to the menu waits until the bar is full, even when loading is nearly done.
 */
using game;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	public class BootTests : GameTest
	{
		[Fact]
		public void LogosFadeThenTheLoadingBarLeadsToTheMenu()
		{
			load("LogoScene");
			Image logo = find("Canvas/logo_image").GetComponent<Image>();
			Sprite first = logo.sprite;
			Engine.Run(1);
			Assert.InRange(logo.color.a, 0.3f, 0.7f);
			// A key press during the first logo does not skip it; the sprite stays the same.
			Engine.Key(KeyCode.A);
			Assert.Same(first, logo.sprite);
			Engine.Run(1);
			Assert.True(logo.color.a >= 1);
			Engine.Run(1.6f);
			Assert.NotSame(first, logo.sprite);
			Assert.True(logo.color.a < 0.5f);

			// Once the logos are over, a key press goes on to the loading scene.
			Engine.Key(KeyCode.A);
			Assert.Equal("LoadingScene", Application.loadedLevelName);
			Image bar = find("Canvas/progress_bar").GetComponent<Image>();
			float before = bar.fillAmount;
			Engine.Run(0.2f);
			Assert.InRange(bar.fillAmount, before + 0.01f, 0.99f);
			Engine.Run(1);
			Assert.Equal("MainMenuScene", Application.loadedLevelName);
			find("Canvas/main_panel/play_button");
		}

		[Fact]
		public void LoadingActivatesOnlyOnceTheBarIsFull()
		{
			load("LogoScene");
			CSceneManager.Instance.moveToScene("MainMenuScene");
			Engine.Frame();
			Image bar = find("Canvas/progress_bar").GetComponent<Image>();
			bool waited = false;
			// Steps at most 90 frames. waited becomes true once a frame shows loading at 0.9 or
			// more while the bar is not yet full, which proves the scene switch is held back.
			for (int i = 0; i < 90 && Application.loadedLevelName == "LoadingScene"; i++) {
				waited |= CSceneManager.Instance.getLoadProgress() >= 0.9f && bar.fillAmount < 1;
				Engine.Frame();
			}
			Assert.True(waited);
			Assert.Equal("MainMenuScene", Application.loadedLevelName);
			Assert.True(bar.fillAmount >= 1);
		}
	}
}
