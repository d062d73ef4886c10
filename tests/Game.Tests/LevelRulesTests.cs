/*
 * Checks level rules both directly and in play. It covers stage selection on object configs, sums
 * and percentages of stage income, path finding and danger on waypoint graphs, worker states and
 * the medal countdown. The graph tests put a Graf with points and edges on a bare GameObject and
 * add CWaypoins to the same object. The other tests start level1 and use its objects and
 * controllers.
 */
using System.Collections.Generic;
using game;
using Scenes;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class LevelRulesTests : LevelTest
	{
		[Fact]
		public void StageSelectionByNextChanceNameAndEnd()
		{
			// A config with three stages a, b and c; current_stage counts from 1, so c is 3.
			CObjectConfig c = LevelWorld.config("x", LevelWorld.stage("a"), LevelWorld.stage("b"), LevelWorld.stage("c"));
			c.setStageByName("c");
			Assert.Equal(3, c.current_stage);
			// From the last stage, neither "next" nor an unknown name moves the stage.
			c.setStageByName("next");
			c.setStageByName("unknown");
			Assert.Equal(3, c.current_stage);
			// A percent name followed by a stage name, here %99a, lands on stage a, which is
			// number 1.
			c.setStageByName("%99a");
			Assert.Equal(1, c.current_stage);

			startLevel();
			CUniversalObject rock = find("crystal_rock").GetComponent<CUniversalObject>();
			// Finishing work moves the rock to stage 2; finishing again past its last stage gives
			// -1 and disables its collider and image.
			rock.finishWorking();
			Assert.Equal(2, rock.config.current_stage);
			rock.finishWorking();
			Assert.Equal(-1, rock.config.current_stage);
			Assert.False(rock.GetComponent<BoxCollider2D>().enabled);
			Assert.False(shown("crystal_rock/main_image"));
		}

		[Fact]
		public void StageIncomeAddRemoveSumAndPercent()
		{
			CStageIncome a = new CStageIncome(new CResource(10, 0, 5, 0, 0));
			a.income_object.Add(new CObjectCount("crystals", 2));
			CStageIncome b = new CStageIncome(new CResource(1, 7, 0, 0, 0));
			b.income_object.Add(new CObjectCount("crystals", 2));
			b.income_object.Add(new CObjectCount("rag", 1));
			// The add gives 10+1 food and 0+7 wood, and the test expects a single object entry,
			// crystals with 2+2 = 4.
			a.add(b);
			Assert.Equal(11, a.income_res.food);
			Assert.Equal(7, a.income_res.wood);
			Assert.Single(a.income_object);
			Assert.Equal(4, a.income_object[0].count);
			// Two removals of two crystals each bring the count to 0, and the emptied entry is
			// dropped from the list.
			a.remove(b);
			a.remove(b);
			Assert.Empty(a.income_object);

			CStageIncome sum = CStageIncome.sum(new CStageIncome(new CResource(10, 0, 5, 0, 0)), new CStageIncome(new CResource(3, 3, 3, 3, 0)));
			Assert.Equal(new[] { 13, 0, 8, 0 }, new[] { sum.income_res.food, sum.income_res.wood, sum.income_res.gold, sum.income_res.stone });

			CStageIncome p = new CStageIncome(new CResource(15, 0, 0, 0, 0));
			// 15 food plus 10 percent is 16.5, which the test expects as 16; wood is 0, so its 50
			// percent adds nothing.
			p.addResourcePercent(new CResource(10, 50, 0, 0, 0));
			Assert.Equal(16, p.income_res.food);
		}

		[Fact]
		public void PathsAvoidDangerAndRoadDangerSkipsTheEnds()
		{
			GameObject go = new GameObject("graph");
			Graf g = go.AddComponent<Graf>();
			// There are two routes from 0 to 3, through point 1 or through point 2, and then an
			// edge from 3 to 4.
			g.points = new List<Vector3> { new Vector3(0, 0), new Vector3(1, 1), new Vector3(1, -1), new Vector3(2, 0), new Vector3(3, 0) };
			g.edges = new List<Edge> { new Edge(0, 1), new Edge(1, 3), new Edge(0, 2), new Edge(2, 3), new Edge(3, 4) };
			CWaypoins w = go.AddComponent<CWaypoins>();
			// The point nearest to (2.9, 0.2) is index 4 at (3, 0).
			Assert.Equal(4, w.getNearPoint(new Vector3(2.9f, 0.2f)));
			// Either route, 0-1-3-4 or 0-2-3-4, has the same length and holds four points.
			Assert.Equal(4, w.getPath(0, 4).Count);

			w.getPoint(1).setDanger(true);
			// With point 1 marked dangerous, the path goes through point 2 instead.
			Assert.Equal(new List<int> { 0, 2, 3, 4 }, w.getPath(0, 4));
			// -1 means no danger on the road, because the chosen route avoids point 1.
			Assert.Equal(-1, w.isRoadDanger(0, 4));
			w.getPoint(2).setDanger(true);
			// With both middle points dangerous, every route crosses one of them, and either index
			// is accepted.
			Assert.Contains(w.isRoadDanger(0, 4), new[] { 1, 2 });
			w.getPoint(1).setDanger(false);
			w.getPoint(2).setDanger(false);
			// Danger on the end point alone still gives -1.
			w.getPoint(4).setDanger(true);
			Assert.Equal(-1, w.isRoadDanger(0, 4));
		}

		[Fact]
		public void WithNoRouteThePathIsEmptyAndTheWalkerStops()
		{
			GameObject go = new GameObject("graph");
			Graf g = go.AddComponent<Graf>();
			// Point 2 has no edge, so no path can reach it.
			g.points = new List<Vector3> { new Vector3(0, 0), new Vector3(1, 0), new Vector3(5, 5) };
			g.edges = new List<Edge> { new Edge(0, 1) };
			CWaypoins w = go.AddComponent<CWaypoins>();
			Assert.Empty(w.getPath(0, 2));
			Assert.Equal(-1, w.isRoadDanger(0, 2));
			// A single edge can be walked in either direction.
			Assert.Equal(new List<int> { 1, 0 }, w.getPath(1, 0));
			Assert.Empty(w.getPath(1, 2));

			startLevel();
			CWaypoins road = CWaypoins.Instance;
			// A point with no edges is appended at index Count, the next free one, so the worker's
			// target is unreachable.
			road.points.Add(new Point(new Vector3(9, 9), road.points.Count));
			click("tree1");
			CWorker worker = null;
			waitFor(() => (worker = CUnitController.Instance.workers.Find(x => x.isMoving)) != null);
			// Asked to walk to the unreachable point, the worker stops moving at once and stays
			// where it is for the next half second.
			worker.moveTo(road.points.Count - 1);
			Assert.False(worker.isMoving);
			Vector3 at = worker.transform.position;
			Engine.Run(0.5f);
			Assert.Equal(at, worker.transform.position);
		}

		[Fact]
		public void WorkerStatesAndTheBag()
		{
			startLevel();
			CUnitController units = CUnitController.Instance;
			click("tree1");
			CWorker w = null;
			// The worker sent to the tree is the first one that has a target.
			waitFor(() => (w = units.workers.Find(x => x.getTarget() != null)) != null);
			Assert.Equal(E_WORKER_STATE.E_MOVE_TO, w.getCurrentState());
			waitFor(() => w.getCurrentState() == E_WORKER_STATE.E_WORK);
			Assert.False(w.isFreeState());
			waitFor(() => w.getCurrentState() == E_WORKER_STATE.E_MOVE_FROM);
			Assert.False(w.isFreeState());
			waitFor(() => w.getCurrentState() == E_WORKER_STATE.E_WAIT);
			Assert.True(w.isFreeState());

			// Sent back empty-handed, a worker is free at once.
			click("crystal_rock");
			waitFor(() => (w = units.workers.Find(x => x.getTarget() != null)) != null);
			// Button index 1 is the secondary mouse button, clicked on the same rock.
			click("crystal_rock", 1);
			Engine.Frame();
			Assert.True(w.isFreeState());
		}

		[Fact]
		public void MedalDropsFromGoldToSilverToBronzeAndStays()
		{
			startLevel();
			// The gold time for level 1 comes from the levels config; medal 3 is gold, 2 silver
			// and 1 bronze.
			float gold = CLevelsConfig.Instance.getGoldTime(1);
			Assert.Equal(3, CLevelTiming.Instance.medal);
			Engine.Run(gold + 1);
			Assert.Equal(2, CLevelTiming.Instance.medal);
			// 80 more seconds reach bronze; 61 seconds beyond that keep it at 1, with the bronze
			// bar hidden.
			Engine.Run(80);
			Assert.Equal(1, CLevelTiming.Instance.medal);
			Engine.Run(61);
			Assert.Equal(1, CLevelTiming.Instance.medal);
			Assert.False(shown("level_ui/timing/bronze_bar"));
		}
	}
}
