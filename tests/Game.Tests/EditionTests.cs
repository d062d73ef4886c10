/*
 * Checks that in an app store build, stored edition tokens in PlayerPrefs neither turn on
 * collector mode nor lift the demo limit.
 */
using game;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class EditionTests : GameTest
	{
		[Fact]
		public void storedEditionTokensDoNotUnlockAppStoreBuild()
		{
			new GameObject("profile").AddComponent<CProfileManager>();
			PlayerPrefs.SetString("CE_enable", "CE_enable_" + SystemInfo.deviceUniqueIdentifier);
			PlayerPrefs.SetString("SE_enable", "anything");
			GameObject go = new GameObject("game");
			// The object stays inactive while the flags are set, so the controller's start-up code
			// runs only on activation and sees these values.
			go.SetActive(false);
			CGameController game = go.AddComponent<CGameController>();
			game.APP_STORE_MODE = true;
			game.COLLECTOR_MODE = true;
			game.DEMO_BUILD = false;
			go.SetActive(true);

			Assert.False(game.COLLECTOR_MODE);
			Assert.True(game.DEMO_BUILD);
		}
	}
}
