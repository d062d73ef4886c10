/*
 * Base for every test, with parallel runs turned off for the whole assembly because the current
 * directory and environment variable are process-wide. Per-test setup happens in the constructor,
 * and Dispose resets the engine again and deletes the temporary folder.
 */
using System;
using System.IO;
using Scenes;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	// Each test starts from an empty engine with its own save folder, in the repository root where the assets are.
	public abstract class GameTest : IDisposable
	{
		protected readonly string save_dir;

		protected GameTest()
		{
			string dir = AppContext.BaseDirectory;
			// Climbs one parent folder at a time from the test binaries and stops at the first one
			// that holds Program.sln.
			while (!File.Exists(Path.Combine(dir, "Program.sln"))) {
				dir = Path.GetDirectoryName(dir);
			}
			Directory.SetCurrentDirectory(dir);
			save_dir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(save_dir);
			Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", save_dir);
			Engine.Reset();
			SceneRegistry.register();
		}

		protected void load(string scene)
		{
			SceneManager.LoadScene(scene);
			// One frame after loading lets the scene's objects run their start-up before the test
			// reads them.
			Engine.Frame();
		}

		protected static GameObject find(string path)
		{
			GameObject go = GameObject.Find(path);
			// GameObject.Find returns only active objects, so a hidden object fails here with its
			// path in the message.
			Assert.True(go != null, "no active object " + path);
			return go;
		}

		public void Dispose()
		{
			Engine.Reset();
			// The recursive delete also removes the profiles and any other saves written during
			// the test.
			Directory.Delete(save_dir, true);
		}
	}
}
