using game;
using Scenes;
using UnityEngine;
using UnityEngine.UI;

namespace Game.Tests
{
	// Level3 played by a fresh player: open() loads it (dialog and artefact chooser up), start() reads the dialog
	// through and closes the chooser with nothing chosen; play() does both.
	public abstract class Level3Test : LevelTest
	{
		protected void open()
		{
			Persistent.build();
			CProfileManager.Instance.createProfile("tester");
			load("level3");
		}

		protected void play()
		{
			open();
			start();
		}

		protected static void start()
		{
			readDialog();
			click("level_ui/artefact_chooser/ok_button");
		}

		protected static void readDialog()
		{
			while (shown("level_ui/dialog_panel")) {
				click("level_ui/dialog_panel");
			}
		}

		protected static Button button(string path)
		{
			return find(path).GetComponent<Button>();
		}

		// Moves the pointer onto an object from elsewhere.
		protected static void hover(string path)
		{
			Engine.PointerOver(find("level_ui/top/food_text"));
			Engine.PointerOver(find(path));
		}

		// Hovers an object and waits for its bubble (shown after half a second).
		protected static string bubble(string obj, string line = "title")
		{
			hover(obj);
			Engine.Run(0.6f);
			return text("level_ui/bubble/" + line);
		}
	}
}
