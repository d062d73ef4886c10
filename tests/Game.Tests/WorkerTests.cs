/*
 * Exercises a loaded level through the LevelTest helpers: each test drives it by clicks, hovering
 * and simulated time, then checks order markers, HUD texts and sprite visibility. Effects that
 * take a worker or hero time to reach are polled with waitFor, while immediate UI reactions are
 * asserted right after the click or after one Engine.Frame.
 */
using System;
using game;
using Scenes;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
	public class WorkerTests : LevelTest
	{
		/// <summary>
		/// Workers are told apart by whether their child "image" sprite renders; Array.Find returns
		/// null while none does, so waitFor keeps polling.
		/// </summary>
		static CWorker visibleWorker()
		{
			return Array.Find(Object.FindObjectsOfType<CWorker>(),
				w => CommonIncludes.getChildGameObject(w.gameObject, "image").GetComponent<SpriteRenderer>().enabled);
		}

		[Fact]
		public void WorkerChopsATreeAndCarriesTheWoodHome()
		{
			startLevel();
			click("tree1");
			Assert.True(marker("tree1", "marker_V"));
			CWorker worker = null;
			// Assigning inside the lambda keeps the worker that satisfied the wait for the checks
			// below.
			waitFor(() => (worker = visibleWorker()) != null);
			float x = worker.transform.position.x;
			Engine.Run(0.5f);
			// Half a second of simulated time must carry the worker to a larger x.
			Assert.True(worker.transform.position.x > x);

			// Repute is paid at the tree, the wood at the door.
			waitFor(() => text("level_ui/top/repute_text") == "5/35");
			// When repute reaches 5/35, wood is still 100 and the tree image is gone; only later
			// does wood reach 120, matching the +20 entry appended last under incomes.
			Assert.Equal("100", text("level_ui/top/wood_text"));
			Assert.False(shown("tree1/main_image"));
			waitFor(() => text("level_ui/top/wood_text") == "120");
			Transform incomes = find("level_ui/incomes").transform;
			Assert.Equal("+20", incomes.GetChild(incomes.childCount - 1).GetComponent<Text>().text);
		}

		[Fact]
		public void HoverShowsTheStageBubbleAboveTheObject()
		{
			startLevel();
			Engine.PointerOver(find("tree1"));
			waitFor(() => shown("level_ui/bubble"));
			// The extra frame runs before the bubble's texts and position are read.
			Engine.Frame();
			Assert.Equal("Tree", text("level_ui/bubble/title"));
			Assert.Equal("20", text("level_ui/bubble/income/count0"));
			Assert.False(shown("level_ui/bubble/need"));
			Vector3 at = find("level_ui/bubble").transform.position;
			// The third argument compares to three decimal places.
			Assert.Equal(-3, at.x, 3);
			Assert.Equal(-0.3f, at.y, 3);
		}

		[Fact]
		public void RefusedAndCancelledOrders()
		{
			startLevel();
			click("chest");
			Assert.True(marker("chest", "marker_X"));
			Assert.False(marker("chest", "marker_V"));
			Image gone = find("level_ui/disappear").GetComponent<Image>();
			// A frame runs before the fade image's alpha is read.
			Engine.Frame();
			Assert.True(gone.color.a > 0);
			Assert.Equal(new Vector3(3, -2, 0), gone.transform.position);

			click("ruins");
			Assert.True(marker("ruins", "marker_X"));
			Assert.Equal("50", text("level_ui/top/stone_text"));

			click("crystal_rock");
			Assert.True(marker("crystal_rock", "marker_V"));
			Assert.Equal("30", text("level_ui/top/food_text"));
			// Clicking again with argument 1 clears the V marker, and food goes from 30 back to
			// 50, returning the 20 spent.
			click("crystal_rock", 1);
			Assert.False(marker("crystal_rock", "marker_V"));
			Assert.Equal("50", text("level_ui/top/food_text"));
		}

		[Fact]
		public void WorkerButtonBuysAWorker()
		{
			startLevel();
			SpriteRenderer third = find("unit_controller/workers/3").GetComponent<SpriteRenderer>();
			Assert.False(third.enabled);
			click("unit_controller/ControllerCanvas/upgrade_button");
			Engine.Frame();
			// One purchase leaves food at 0 and gold at 30, and the controller canvas closes.
			Assert.Equal("0", text("level_ui/top/food_text"));
			Assert.Equal("30", text("level_ui/top/gold_text"));
			Assert.True(third.enabled);
			Assert.False(find("unit_controller/ControllerCanvas").GetComponent<Canvas>().enabled);
		}

		// Past the three prices the last one is asked again, up to the level's limit.
		[Fact]
		public void WorkersAreBoughtUpToTheLevelsLimit()
		{
			Persistent.build();
			CProfileManager.Instance.createProfile("tester");
			SceneManager.LoadScene("level1");
			// The limit is set before the first Engine.Frame, so it is in place when the level
			// runs its first frame.
			CLevelConfig.Instance.max_worker_count = 6;
			Engine.Frame();
			CLevelController.Instance.addResource(new CResource(500, 500, 500, 0, 0));
			Canvas canvas = find("unit_controller/ControllerCanvas").GetComponent<Canvas>();
			// Three purchases leave the canvas open; the fourth closes it.
			for (int i = 0; i < 3; i++) {
				click("unit_controller/ControllerCanvas/upgrade_button");
			}
			Assert.True(canvas.enabled);
			click("unit_controller/ControllerCanvas/upgrade_button");
			Assert.False(canvas.enabled);
			Assert.Equal("310", text("level_ui/top/food_text"));
		}

		[Fact]
		public void HeroDrivesOffTheSnakeAndClearsTheRoad()
		{
			startLevel();
			click("snake");
			Assert.True(marker("snake", "marker_V"));
			waitFor(() => text("level_ui/top/repute_text") == "10/35");
			Assert.False(shown("snake/main_image"));
			// The chest refused in RefusedAndCancelledOrders is accepted once the snake is gone.
			click("chest");
			Assert.True(marker("chest", "marker_V"));
		}
	}
}
