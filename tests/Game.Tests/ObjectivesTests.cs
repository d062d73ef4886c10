/*
 * Plays level1 through its objectives and checks that the counters count down and the texts clear.
 * It also checks that every worker dances while the fireworks show, and that the result panel
 * appears between 2.5 and 3.5 seconds after the fireworks.
 */
using game;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
	public class ObjectivesTests : LevelTest
	{
		[Fact]
		public void ObjectivesCountDownAndCompleteTheLevel()
		{
			startLevel();
			Assert.Equal("Chop down trees: 2 left", text("level_ui/objectives/objective1"));
			Assert.Equal("Build a mill: 1 left", text("level_ui/objectives/objective2"));
			click("tree1");
			waitFor(() => text("level_ui/objectives/objective1") == "Chop down trees: 1 left");
			click("tree2");
			build("build_place", "build_mill");
			waitFor(() => shown("level_ui/fireworks"));
			Assert.Equal("", text("level_ui/objectives/objective1"));
			foreach (CWorker w in Object.FindObjectsOfType<CWorker>()) {
				// The animator sits on each worker's child named image.
				Animator a = CommonIncludes.getChildGameObject(w.gameObject, "image").GetComponent<Animator>();
				Assert.True(a.GetCurrentAnimatorStateInfo(0).IsName("dance"));
			}
			Engine.Run(2.5f);
			Assert.False(shown("level_ui/level_result_panel"));
			Engine.Run(1);
			Assert.True(shown("level_ui/level_result_panel"));
		}
	}
}
