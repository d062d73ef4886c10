// Stand-in for Unity's Application: paths, the loaded scene's name, Quit and the log event.
using System;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		public static event LogCallback logMessageReceived;
		static bool raising;

		public static string dataPath
		{
			get { return Path.Combine(Directory.GetCurrentDirectory(), "assets"); }
		}

		// UNITY_PERSISTENT_DATA_PATH, else save/ under the working directory.
		public static string persistentDataPath
		{
			get {
				string env = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
				return string.IsNullOrEmpty(env) ? Path.Combine(Directory.GetCurrentDirectory(), "save") : env;
			}
		}

		public static string productName
		{
			get { return "Game"; }
		}

		public static bool runInBackground { get; set; }
		public static string loadedLevelName { get; internal set; } = "";

		// The player reads Engine.QuitRequested and stops.
		public static void Quit()
		{
			Engine.QuitRequested = true;
		}

		// A handler's own exception or log does not come back to the handlers.
		internal static void raise(string condition, string stackTrace, LogType type)
		{
			if (raising || logMessageReceived == null) {
				return;
			}
			raising = true;
			try {
				logMessageReceived(condition, stackTrace, type);
			} catch (Exception) {
			} finally {
				raising = false;
			}
		}

		internal static void reset()
		{
			logMessageReceived = null;
			loadedLevelName = "";
			runInBackground = false;
		}
	}
}
