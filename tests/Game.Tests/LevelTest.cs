/*
 * Shared steps for level tests. startLevel builds the persistent objects, creates the profile,
 * sets its difficulty and loads level1. The helpers read UI texts, check whether an object is
 * active, click, wait frame by frame for a condition and place a building on a plot.
 */
using System;
using game;
using Scenes;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	// Level1 played by a fresh player "tester" (difficulty 0 timed, 1 relax).
	public abstract class LevelTest : GameTest
	{
		protected static CUserProfile profile => CProfileManager.Instance.current_profile;

		protected void startLevel(int difficulty = 0)
		{
			Persistent.build();
			CProfileManager.Instance.createProfile("tester");
			profile.setProperty("difficulty", difficulty);
			load("level1");
		}

		protected static string text(string path)
		{
			return find(path).GetComponent<Text>().text;
		}

		protected static bool shown(string path)
		{
			// Find sees only active objects, so false means the object is either missing or
			// hidden.
			return GameObject.Find(path) != null;
		}

		protected static void click(string path, int button = 0)
		{
			Engine.Click(find(path), button);
		}

		protected static bool marker(string obj, string name)
		{
			return find(obj + "/" + name).GetComponent<SpriteRenderer>().enabled;
		}

		protected static void waitFor(Func<bool> done, float seconds = 40)
		{
			// Each frame counts as 1/30 s toward the limit, so the default 40 s allows about 1200
			// frames before the test fails.
			for (float t = 0; !done(); t += 1 / 30f) {
				Assert.True(t < seconds, "still waiting after " + seconds + " s");
				Engine.Frame();
			}
		}

		protected static void build(string plot, string kind)
		{
			click(plot);
			// The build panel opens only after the click, so frames run until it is shown.
			waitFor(() => shown("level_ui/build_panel"));
			click("level_ui/build_panel/" + kind);
			click("level_ui/build_panel/BuildButton");
		}

		// Meets both objectives of level1: two trees chopped and a mill built; ends on the result panel.
		protected static void playToEnd()
		{
			click("tree1");
			click("tree2");
			build("build_place", "build_mill");
			// Waits up to 60 s, longer than the 40 s default.
			waitFor(() => shown("level_ui/level_result_panel"), 60);
		}
	}
}
