/*
 * Starts level 2 through WeatherTests.startLevel2 and follows its shooting objects from trigger to
 * result. The sun tower kills one kind of enemy, the hero works the cannon and the reducing tower
 * at the aims their weather allows, and the pirate cannon fires unaided. Aims are read through
 * each target's fire button image; state comes from animator states, stage names and the top bar's
 * counters.
 */
using System;
using game;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
	// Level2's sun tower, the hero's cannon (aims: the rock), the reducing tower (aims: the giant) and the pirates'
	// cannon shooting the ship.
	public class TowerTests : LevelTest
	{
		static CEnemy enemy(string name)
		{
			// Returns the first enemy whose object name starts with the given text, or null.
			return Array.Find(Object.FindObjectsOfType<CEnemy>(), e => e.name.StartsWith(name));
		}

		static bool fireButton(string target)
		{
			return find(target + "/aim/fire_button").GetComponent<Image>().enabled;
		}

		static bool playing(string path, string state)
		{
			return find(path).GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName(state);
		}

		[Fact]
		public void TheSunTowerShootsSunnyEnemiesWhileTheSunWorksOnIt()
		{
			WeatherTests.startLevel2();
			// Waits past the 5 s before the weather tokens are ready.
			Engine.Run(5.5f);
			CEnemy goblin = enemy("goblin");
			Engine.Drag(WeatherTests.token(E_WEATHER_STATES.E_SUN).gameObject, find("tower").transform.position);
			waitFor(() => shown("bullet(Clone)"), 2);
			Assert.True(find("bullet(Clone)").GetComponent<SpriteRenderer>().enabled);
			waitFor(() => goblin.state == E_ENEMY_STATE.E_DEATH, 2);
			Assert.False(shown("bullet(Clone)"));
			Engine.Run(5);
			// Unity's overloaded == makes a destroyed enemy equal null, so this checks the dead
			// goblin is gone within 5 s while the fairy lives.
			Assert.True(goblin == null);
			Assert.NotEqual(E_ENEMY_STATE.E_DEATH, enemy("fairy").state);
		}

		[Fact]
		public void TheHeroAtTheCannonShowsTheAimsOfItsWeatherAndFiresAtOne()
		{
			WeatherTests.startLevel2();
			click("cannon");
			Assert.False(fireButton("rock"));
			CHero hero = find("hero").GetComponent<CHero>();
			waitFor(() => hero.getCurrentState() == E_HERO_STATE.E_HERO_CANNON_FIRE, 10);
			// For the cannon only the rock's fire button lights, and the rock's collider is off
			// while it is aimed at.
			Assert.True(fireButton("rock"));
			Assert.False(fireButton("giant"));
			Assert.False(find("rock").GetComponent<BoxCollider2D>().enabled);

			click("rock/aim/fire_button");
			Assert.False(fireButton("rock"));
			Assert.Equal("50", text("level_ui/top/stone_text"));
			// The shot pays 20 stone, from 50 to 70. A frame later the rock's image is hidden, and
			// the cannon goes to its reload stage.
			waitFor(() => text("level_ui/top/stone_text") == "70", 3);
			Engine.Frame();
			Assert.False(shown("rock/main_image"));
			Assert.Equal("reload", find("cannon").GetComponent<CUniversalObject>().config.getCurrentStage().stage_name);
			Engine.Run(0.5f);
			Assert.Equal(E_HERO_STATE.E_HERO_MOVE_FROM, hero.getCurrentState());


			// A hidden fire button takes no click.
			CObjectConfig giant = find("giant").GetComponent<CUniversalObject>().config;
			int stage = giant.current_stage;
			click("giant/aim/fire_button");
			Engine.Run(3);
			// Clicking the giant's hidden button leaves the giant's stage unchanged.
			Assert.Equal(stage, giant.current_stage);
		}

		[Fact]
		public void TheReducingTowerShrinksTheGiantWithItsThreeLasers()
		{
			WeatherTests.startLevel2();
			click("reducer");
			CHero hero = find("hero").GetComponent<CHero>();
			waitFor(() => hero.getCurrentState() == E_HERO_STATE.E_HERO_CANNON_FIRE, 15);
			Assert.True(shown("reducer/sphere"));
			Assert.True(fireButton("giant"));
			Assert.False(fireButton("rock"));

			click("giant/aim/fire_button");
			Engine.Run(1.5f);
			// Sized 4 so the lasers can be indexed 1 to 3 as named; slot 0 stays unused.
			RectTransform[] lasers = new RectTransform[4];
			for (int i = 1; i <= 3; i++) {
				lasers[i] = find("reducer/sphere/start_" + i).GetComponent<RectTransform>();
			}
			Assert.Equal(new Vector2(100, 15), lasers[3].sizeDelta);
			Assert.Equal(lasers[1].sizeDelta, lasers[3].sizeDelta);
			Transform giant = find("giant").transform;
			waitFor(() => !shown("reducer/sphere"), 5);
			// Once the sphere is hidden, the giant is at 0.3 scale, the lasers have height 0 and
			// the giant's stage is -1.
			Assert.Equal(new Vector3(0.3f, 0.3f, 0.3f), giant.localScale);
			Assert.Equal(new Vector2(100, 0), lasers[3].sizeDelta);
			Assert.Equal(-1, giant.GetComponent<CUniversalObject>().config.current_stage);
		}

		[Fact]
		public void ThePirateCannonShootsItsTargetOnItsOwn()
		{
			WeatherTests.startLevel2();
			Assert.Equal(E_WEATHER_STATES.E_OFF_CANNON, find("ship").GetComponent<CUniversalObject>().getNeedWeather());
			waitFor(() => playing("pirate_cannon/capitan", "work"), 13);
			Assert.False(playing("pirate_cannon/main_image", "fire"));
			Engine.Run(2.6f);
			Assert.True(playing("pirate_cannon/main_image", "fire"));
			Assert.True(playing("pirate_cannon/capitan", "idle"));
			// The ship's stage is still "ship" after the cannon fires.
			Assert.Equal("ship", find("ship").GetComponent<CUniversalObject>().config.getCurrentStage().stage_name);
		}
	}
}
