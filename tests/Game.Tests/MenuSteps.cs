using UnityEngine;
using UnityEngine.UI;

namespace Game.Tests
{
	// Steps through the main menu shared by the menu, profile and settings tests.
	public static class MenuSteps
	{
		public const string Players = "Canvas/new_player_panel";

		public static GameObject at(string path)
		{
			return GameObject.Find(path);
		}

		public static string text(string path)
		{
			return at(path).GetComponent<Text>().text;
		}

		// Opens the create panel unless it is open, types the name and presses OK.
		public static void createPlayer(string name)
		{
			if (at(Players + "/create_panel") == null) {
				Engine.Click(at(Players + "/create_button"));
			}
			Engine.Type(at(Players + "/create_panel/name_input").GetComponent<InputField>(), name);
			Engine.Click(at(Players + "/create_panel/ok_button"));
		}

		// A new start of the game on the same save folder: PlayerPrefs are written on quit, as Unity does.
		public static void restart()
		{
			PlayerPrefs.Save();
			Engine.Reset();
			UnityEngine.SceneManagement.SceneManager.LoadScene("MainMenuScene");
			Engine.Frame();
		}
	}
}
