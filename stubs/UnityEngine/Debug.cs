// Stand-in for Unity's Debug: messages go to Player.log in the persistent data path and to Application.logMessageReceived.
using System;
using System.IO;

namespace UnityEngine
{
	public static class Debug
	{
		static StreamWriter file;
		static string filePath;

		public static void Log(object message)
		{
			write(text(message), "", LogType.Log);
		}

		public static void LogWarning(object message)
		{
			write(text(message), "", LogType.Warning);
		}

		public static void LogError(object message)
		{
			write(text(message), "", LogType.Error);
		}

		public static void LogException(Exception exception)
		{
			write(exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? "", LogType.Exception);
		}

		static string text(object message)
		{
			return message == null ? "Null" : message.ToString();
		}

		static void write(string condition, string stackTrace, LogType type)
		{
			try {
				string path = Path.Combine(Application.persistentDataPath, "Player.log");
				if (path != filePath) {
					reset();
					Directory.CreateDirectory(Path.GetDirectoryName(path));
					// The log is opened for appending, so lines pile up from run to run, unlike
					// Unity, which starts Player.log afresh at each launch.
					file = new StreamWriter(path, true) { AutoFlush = true };
					filePath = path;
				}
				file.WriteLine(stackTrace.Length > 0 ? condition + "\n" + stackTrace : condition);
			} catch (Exception e) when (e is IOException || e is UnauthorizedAccessException) {
			}
			Application.raise(condition, stackTrace, type);
		}

		internal static void reset()
		{
			file?.Dispose();
			file = null;
			filePath = null;
		}
	}
}
