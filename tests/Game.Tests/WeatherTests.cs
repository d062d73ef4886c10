/*
 * Tests level 2's weather tokens end to end. Hovering shows which token an object needs. A token
 * dropped on a matching object works it, pays, then returns home to regrow; one that meets no
 * object of its weather just goes back. The swamp, the demon and the CommonIncludes weather tables
 * are covered as well, and startLevel2 and token are shared with TowerTests.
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
	// Level2's weather bar: rain, sun, wind and moon tokens, ready 5 s after the level starts.
	public class WeatherTests : LevelTest
	{
		internal static void startLevel2()
		{
			// Builds the persistent objects and a fresh "tester" profile before the scene. One
			// frame is run because SceneManager.LoadScene finishes loading on the next frame.
			Persistent.build();
			CProfileManager.Instance.createProfile("tester");
			SceneManager.LoadScene("level2");
			Engine.Frame();
		}

		internal static CWeather token(E_WEATHER_STATES type)
		{
			return Array.Find(Object.FindObjectsOfType<CWeather>(), w => w.weather_type == type);
		}

		static bool hinted(int slot)
		{
			return find("weather_controller/image" + slot + "/weather_hint").GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("ShowHint");
		}

		static string stageOf(string name)
		{
			return find(name).GetComponent<CUniversalObject>().config.getCurrentStage().stage_name;
		}

		[Fact]
		public void HoveringAnObjectShowsTheHintOfItsWeather()
		{
			startLevel2();
			Engine.PointerOver(find("windmill"));
			// The windmill needs wind, whose hint sits in slot 2; slot 0's hint stays off.
			Assert.True(hinted(2));
			Assert.False(hinted(0));
			Engine.Run(0.6f);
			Assert.Equal("Windmill", text("level_ui/bubble/title"));
			Assert.Equal("wind", find("level_ui/bubble/weather").GetComponent<Image>().sprite.name);
		}

		[Fact]
		public void TokenOnItsObjectWorksPaysAndRegrowsSoonerWithTheSkill()
		{
			startLevel2();
			// 40% sooner turns the normal 5 s regrowth into 3 s.
			profile.setProperty("skill1_percent", 40);
			Engine.Run(5.5f);
			CWeather rain = token(E_WEATHER_STATES.E_RAIN_CLOUD);
			Vector3 home = find("weather_controller/weather0_pos").transform.position;
			Engine.Drag(rain.gameObject, find("field").transform.position);
			Assert.True(rain.transform.Find("timing").gameObject.activeSelf);
			// The token starts its timing at once, and food goes from 50 to 60 two seconds later.
			Assert.Equal("50", text("level_ui/top/food_text"));

			Engine.Run(2);
			Assert.Equal("60", text("level_ui/top/food_text"));
			Assert.False(shown("field/main_image"));
			// Regrown in 3 s instead of 5: back home, grabbable, flashing and ringing.
			float finished = Time.time;
			AudioSource ring = find("weather_controller").GetComponent<AudioSource>();
			// Waits until the rain's collider is back on, which makes it grabbable again.
			waitFor(() => rain.GetComponent<BoxCollider>().enabled);
			Assert.InRange(Time.time - finished, 3, 3.5f);
			Assert.True(Vector3.Distance(home, rain.transform.position) < 0.2f);
			Assert.True(ring.isPlaying);
			Assert.True(find("weather_controller/image0/flash").GetComponent<ParticleSystem>().isPlaying);

			CInGameAwards.Instance.saveResults();
			Assert.Equal(1, profile.getProperty("rain_ready"));
			Assert.Equal(0, profile.getProperty("sun_ready"));
		}

		[Fact]
		public void TheTokenHitsOnlyWhereItsZoneMeetsAnObjectOfItsWeather()
		{
			startLevel2();
			Engine.Run(5.5f);
			Vector3 mill = find("windmill").transform.position;
			CWeather moon = token(E_WEATHER_STATES.E_MOON);
			Vector3 home = find("weather_controller/weather3_pos").transform.position;
			Engine.Drag(moon.gameObject, mill);
			// Moon on the windmill is the wrong weather, wind 1.1 units to its right misses, and
			// sun at (0, 0.5) meets nothing. So the moon is back home within 3.2 s and gold stays
			// 50.
			Engine.Drag(token(E_WEATHER_STATES.E_WIND).gameObject, mill + new Vector3(1.1f, 0));
			Engine.Drag(token(E_WEATHER_STATES.E_SUN).gameObject, new Vector3(0, 0.5f));
			Assert.False(Vector3.Distance(home, moon.transform.position) < 0.01f);
			Engine.Run(3.2f);
			Assert.True(Vector3.Distance(home, moon.transform.position) < 0.01f);
			Assert.Equal("50", text("level_ui/top/gold_text"));
			Assert.Equal("windmill", stageOf("windmill"));

			// This drop is about 1.34 units from the mill, farther than the missed 1.1, yet it
			// hits. So the zone test is not a plain distance from the centre.
			Engine.Drag(token(E_WEATHER_STATES.E_WIND).gameObject, mill + new Vector3(0.95f, 0.95f));
			Engine.Run(2);
			Assert.Equal("60", text("level_ui/top/gold_text"));
		}

		[Fact]
		public void TheSwampSlowsWhoeverCrossesItUntilTheSunDriesIt()
		{
			startLevel2();
			click("bush");
			CWorker worker = null;
			waitFor(() => (worker = Array.Find(Object.FindObjectsOfType<CWorker>(), w => w.isMoving)) != null);
			Engine.Run(2);
			float x = worker.transform.position.x;
			Engine.Run(0.5f);
			float slow = worker.transform.position.x - x;
			Engine.Run(2.5f);
			x = worker.transform.position.x;
			Engine.Run(0.5f);
			// The later half second covers 1.8 to 2.2 times the distance of the earlier one.
			Assert.InRange(worker.transform.position.x - x, 1.8f * slow, 2.2f * slow);

			Engine.Run(0.5f);
			Engine.Drag(token(E_WEATHER_STATES.E_SUN).gameObject, find("swamp").transform.position);
			Engine.Run(2);
			Assert.True(find("swamp/ground_image").GetComponent<SpriteRenderer>().enabled);
		}

		[Fact]
		public void TheMoonWakesTheDemonWhoseFlightsDropTheStones()
		{
			startLevel2();
			Engine.Run(5.5f);
			Engine.Drag(token(E_WEATHER_STATES.E_MOON).gameObject, find("demon").transform.position);
			Engine.Run(2);
			// Each stone goes from hang to fallen in turn, about 4 s apart, and the demon moves on
			// to fly2 after the third.
			Assert.Equal("fly1", stageOf("demon"));
			Engine.Run(4.2f);
			Assert.Equal("fallen", stageOf("stone1"));
			Assert.Equal("hang", stageOf("stone2"));
			Engine.Run(4);
			Assert.Equal("fallen", stageOf("stone2"));
			Assert.Equal("hang", stageOf("stone3"));
			Engine.Run(6);
			Assert.Equal("fly2", stageOf("demon"));
			Assert.Equal("fallen", stageOf("stone3"));
		}

		[Fact]
		public void WeatherTablesAndDirections()
		{
			// getGoldWeather maps a plain weather to its gold form and gives E_NULL_WEATHER for
			// one already gold. getSimpleWeather goes the other way, with E_NULL_WEATHER for one
			// already plain.
			Assert.Equal(E_WEATHER_STATES.E_GOLD_RAIN, CommonIncludes.getGoldWeather(E_WEATHER_STATES.E_RAIN_CLOUD));
			Assert.Equal(E_WEATHER_STATES.E_SUPER_LIGHTNING, CommonIncludes.getGoldWeather(E_WEATHER_STATES.E_LIGHTNING_CLOUD));
			Assert.Equal(E_WEATHER_STATES.E_NULL_WEATHER, CommonIncludes.getGoldWeather(E_WEATHER_STATES.E_GOLD_SUN));
			Assert.Equal(E_WEATHER_STATES.E_MOON, CommonIncludes.getSimpleWeather(E_WEATHER_STATES.E_GOLD_MOON));
			Assert.Equal(E_WEATHER_STATES.E_NULL_WEATHER, CommonIncludes.getSimpleWeather(E_WEATHER_STATES.E_SUN));
			Assert.Equal("rain", CommonIncludes.weatherAsString(E_WEATHER_STATES.E_RAIN_CLOUD));
			Assert.Equal("craft_moon", CommonIncludes.weatherAsString(E_WEATHER_STATES.E_GOLD_MOON));
			Assert.Equal("reduсer_had", CommonIncludes.weatherAsString(E_WEATHER_STATES.E_REDUCER));
			Assert.Equal(string.Empty, CommonIncludes.weatherAsString(E_WEATHER_STATES.E_NULL_WEATHER));

			// The angle is measured clockwise from +y and rounded to the nearest 45 degrees. (1,
			// 0.3) lies at about 73 degrees and gives 90; (-1, 2) lies at about 333 and gives 315.
			// The zero vector gives 225.
			Assert.Equal(0, CommonIncludes.angleByVector(new Vector2(0, 1)));
			Assert.Equal(45, CommonIncludes.angleByVector(new Vector2(1, 1)));
			Assert.Equal(90, CommonIncludes.angleByVector(new Vector2(1, 0.3f)));
			Assert.Equal(180, CommonIncludes.angleByVector(new Vector2(-0.3f, -1)));
			Assert.Equal(270, CommonIncludes.angleByVector(new Vector2(-5, 0)));
			Assert.Equal(315, CommonIncludes.angleByVector(new Vector2(-1, 2)));
			Assert.Equal(225, CommonIncludes.angleByVector(Vector2.zero));
		}
	}
}
