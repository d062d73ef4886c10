// Stand-in for Unity's Screen: a 1280x720 game window on a 1920x1080 display. As Unity's player does, it keeps the
// screen mode in PlayerPrefs, so a run starts in the mode the last one saved (windowed at first).
namespace UnityEngine
{
	public static class Screen
	{
		const string fullScreenKey = "Screenmanager Is Fullscreen mode";

		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }

		public static bool fullScreen
		{
			get { return PlayerPrefs.GetInt(fullScreenKey) != 0; }
			set { PlayerPrefs.SetInt(fullScreenKey, value ? 1 : 0); }
		}

		public static Resolution currentResolution
		{
			get { return new Resolution { width = 1920, height = 1080, refreshRate = 60 }; }
		}
	}
}
