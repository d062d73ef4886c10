using System;
using game;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
	// Level2's enemies: goblins from the cave (every 20 s from 5 s, 2 at most), a fairy (8 s), a running mouse (10 s)
	// and a spirit (12 s).
	public class EnemyTests : LevelTest
	{
		/// <summary>
		/// Matches by name prefix, so every copy whose name starts with the given name is returned.
		/// </summary>
		static CEnemy[] enemies(string name)
		{
			return Array.FindAll(Object.FindObjectsOfType<CEnemy>(), e => e.name.StartsWith(name));
		}

		/// <summary>
		/// Returns the first worker whose image is drawn, or null when none is.
		/// </summary>
		static CWorker visibleWorker()
		{
			return Array.Find(Object.FindObjectsOfType<CWorker>(),
				w => CommonIncludes.getChildGameObject(w.gameObject, "image").GetComponent<SpriteRenderer>().enabled);
		}

		/// <summary>
		/// Returns the first of the four state names playing on layer 0 of the unit's image
		/// animator, or "?" if none is.
		/// </summary>
		static string played(Component unit)
		{
			Animator a = CommonIncludes.getChildGameObject(unit.gameObject, "image").GetComponent<Animator>();
			foreach (string s in new[] { "run", "sit", "death", "start_idle" }) {
				if (a.GetCurrentAnimatorStateInfo(0).IsName(s)) {
					return s;
				}
			}
			return "?";
		}

		[Fact]
		public void GoblinsSpawnUpToTheLimitAndPatrolPastTheDangerousCave()
		{
			WeatherTests.startLevel2();
			// There is no goblin at 4.8 s and one by 5.3 s, which matches the first spawn at 5 s.
			Engine.Run(4.8f);
			Assert.Empty(enemies("goblin"));
			Engine.Run(0.5f);
			CEnemy goblin = Assert.Single(enemies("goblin"));
			waitFor(() => goblin.transform.position.x < -3.9f, 10);
			Engine.Run(1);
			// Within a second of passing x -3.9 the goblin is back above -3.5, so it turns around
			// near the cave.
			Assert.True(goblin.transform.position.x > -3.5f);

			click("chest");
			Assert.True(marker("chest", "marker_X"));
			// While the cave is dangerous the chest gets the X marker, and the disappear effect
			// moves to (-1, 2).
			Assert.Equal(new Vector3(-1, 2), find("level_ui/disappear").transform.position);

			Engine.Run(15);
			// A second goblin appears by 20.3 s, and there are still two at 40.3 s.
			Assert.Equal(2, enemies("goblin").Length);
			Engine.Run(20);
			Assert.Equal(2, enemies("goblin").Length);
		}

		[Fact]
		public void FloodingTheCaveStopsTheGoblinsAndOpensTheRoad()
		{
			WeatherTests.startLevel2();
			Engine.Run(5.5f);
			// At 5.5 s, rain is dropped on the cave.
			Engine.Drag(WeatherTests.token(E_WEATHER_STATES.E_RAIN_CLOUD).gameObject, find("cave").transform.position);
			Engine.Run(2);
			click("chest");
			Assert.True(marker("chest", "marker_V"));
			Engine.Run(30);
			// After the flood, 30 more seconds bring no new goblin.
			Assert.Single(enemies("goblin"));
		}

		[Fact]
		public void AWorkerMeetingAGoblinPanicsAndRunsHome()
		{
			WeatherTests.startLevel2();
			Engine.Run(6);
			click("bush");
			// Sending a worker to the bush costs 10 food, taking it from 50 to 40.
			Assert.Equal("40", text("level_ui/top/food_text"));
			CWorker worker = null;
			waitFor(() => (worker = visibleWorker()) != null && worker.isWorkerInPanic(), 10);
			Assert.False(marker("bush", "marker_V"));
			// The panic cancels the job and gives the 10 food back.
			Assert.Equal("50", text("level_ui/top/food_text"));
			waitFor(() => visibleWorker() == null, 10);
			// The worker ends within 0.1 of the waypoint before its image is hidden.
			Assert.True(Vector2.Distance(find("unit_controller/waypoint").transform.position, worker.transform.position) < 0.1f);
		}

		[Fact]
		public void AFairyStopsByTheWorkerItMeetsAndPutsItToSleep()
		{
			WeatherTests.startLevel2();
			Engine.Run(3.5f);
			click("berry");
			waitFor(() => enemies("fairy").Length == 1 && played(enemies("fairy")[0]) == "start_idle", 10);
			CWorker worker = visibleWorker();
			Assert.Equal("sit", played(worker));
			Assert.False(marker("berry", "marker_V"));
			CEnemy fairy = enemies("fairy")[0];
			Vector3 there = fairy.transform.position;
			Engine.Run(1);
			// Once idle by the worker, the fairy stays where it is, and the worker keeps sitting
			// without panicking.
			Assert.Equal(there, fairy.transform.position);
			Assert.Equal("sit", played(worker));
			Assert.False(worker.isWorkerInPanic());
		}

		[Fact]
		public void TheHeroKillsTheEnemiesItMeetsAndAFairyLeavesAFairy()
		{
			WeatherTests.startLevel2();
			Engine.Run(6);
			click("fairy_ring");
			CEnemy goblin = Assert.Single(enemies("goblin"));
			waitFor(() => played(goblin) == "death", 5);
			Engine.Run(0.5f);
			CEnemy fairy = Assert.Single(enemies("fairy"));
			waitFor(() => played(fairy) == "death", 10);
			// The dead fairy leaves one fairy item in the inventory.
			Assert.Equal(1, CLevelController.Instance.getInventoryObjectCount("fairy"));
			Engine.Run(2.6f);
			// Unity's == on objects gives true once the object has been destroyed, which happens
			// within 2.6 s of its death.
			Assert.True(fairy == null);
			CInGameAwards.Instance.saveResults();
			Assert.Equal(2, profile.getProperty("enemy_kill"));
		}

		[Fact]
		public void TheMatchingWeatherKillsAHoveredEnemy()
		{
			WeatherTests.startLevel2();
			Engine.Run(14.5f);
			CEnemy spirit = Assert.Single(enemies("spirit"));
			Engine.Drag(WeatherTests.token(E_WEATHER_STATES.E_SUN).gameObject, spirit.transform.position);
			// Sun does not set weather on the spirit, but rain does, and 3.2 s later the spirit is
			// dead.
			Assert.False(spirit.weather_set);
			Engine.Drag(WeatherTests.token(E_WEATHER_STATES.E_RAIN_CLOUD).gameObject, spirit.transform.position);
			Assert.True(spirit.weather_set);
			Engine.Run(3.2f);
			Assert.Equal("death", played(spirit));
			Assert.Equal(E_ENEMY_STATE.E_DEATH, spirit.state);
			Engine.Run(2.6f);
			Assert.True(spirit == null);
		}

		// Dragged over the field on its way, the rain works on the spirit it is released over.
		[Fact]
		public void TheTokenWorksOnTheEnemyItIsReleasedOverNotOnAnObjectPassed()
		{
			WeatherTests.startLevel2();
			Engine.Run(14.5f);
			CEnemy spirit = Assert.Single(enemies("spirit"));
			CWeather rain = WeatherTests.token(E_WEATHER_STATES.E_RAIN_CLOUD);
			Transform field = find("field").transform;
			// Puts the field 80% of the way along the drag path, so the token passes over it
			// before it is released on the spirit.
			field.position = Vector3.Lerp(rain.transform.position, spirit.transform.position, 0.8f);
			Engine.Drag(rain.gameObject, spirit.transform.position);
			Assert.True(spirit.weather_set);
			Assert.False(field.GetComponent<CUniversalObject>().is_object_work);
		}

		[Fact]
		public void OnArrivalMiceGoAwayAndSpiritsStay()
		{
			WeatherTests.startLevel2();
			Engine.Run(10.5f);
			CEnemy mouse = Assert.Single(enemies("mouse"));
			Engine.Run(4);
			// The mouse arrives at 10.5 s and is gone by 14.5 s.
			Assert.True(mouse == null);
			CEnemy spirit = Assert.Single(enemies("spirit"));
			Assert.Equal(E_ENEMY_STATE.E_STAY, spirit.state);
			// The spirit stays within 0.1 of (5, -1) in the stay state.
			Assert.True(Vector2.Distance(new Vector2(5, -1), spirit.transform.position) < 0.1f);
		}
	}
}
