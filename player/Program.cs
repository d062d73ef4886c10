// The Unity player's part: loads the first scene, runs frames, turns typed commands into mouse and key input and
// prints what is on screen. Log lines go to Player.log; stdout is the screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Player
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			// Must run before anything reads assets/, since it can change the working directory.
			findRoot();
			// With a file argument the commands come from that file, otherwise from standard
			// input; either is read line by line until it ends.
			TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
			// Scene builders are registered before the first LoadScene names one.
			Scenes.SceneRegistry.register();
			SceneManager.LoadScene("LogoScene");
			// One frame runs before the first command is read.
			Engine.Frame();
			string line;
			// QuitRequested is tested before each read, so a command that makes the game quit ends
			// the loop without reading further.
			while (!Engine.QuitRequested && (line = input.ReadLine()) != null) {
				line = line.Trim();
				// Blank lines and lines starting with # are skipped, after trimming.
				if (line.Length == 0 || line.StartsWith("#")) {
					continue;
				}
				if (line == "quit") {
					break;
				}
				// A failing command only prints its message; the commands after it still run.
				try {
					run(line);
				} catch (Exception e) {
					Console.WriteLine("error: " + e.Message);
				}
			}
			if (Engine.QuitRequested) {
				Console.WriteLine("(the game quit)");
			}
			// Unity writes PlayerPrefs when the player ends.
			PlayerPrefs.Save();
			return 0;
		}

		// The scripts read assets/ from the working directory, the repository root.
		static void findRoot()
		{
			// Walks up from the executable's folder. The assets test is relative to the working
			// directory, so the loop stops once it has moved to a folder that has assets, or when
			// it runs out of parents.
			for (string d = AppContext.BaseDirectory; d != null && !Directory.Exists("assets"); d = Path.GetDirectoryName(d)) {
				if (File.Exists(Path.Combine(d, "Program.sln"))) {
					Directory.SetCurrentDirectory(d);
				}
			}
		}

		static void run(string line)
		{
			// At most three words, so the third keeps its inner spaces: "type name hello world"
			// gives w[2] = "hello world".
			string[] w = line.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
			string arg = w.Length > 1 ? w[1] : null;
			switch (w[0]) {
			case "wait":
				// Seconds in invariant culture, as in "wait 0.5". A missing argument makes Parse
				// throw, which Main prints as an error.
				Engine.Run(float.Parse(arg, CultureInfo.InvariantCulture));
				break;
			case "click":
				Engine.Click(find(arg));
				break;
			case "rclick":
				Engine.Click(find(arg), 1);
				break;
			case "hover":
				Engine.PointerOver(find(arg));
				break;
			case "drag":
				GameObject go = find(arg);
				// The first path names the dragged object; the second only gives the target
				// position.
				Engine.Drag(go, find(rest(w)).transform.position);
				break;
			case "key":
				KeyCode key;
				// The letter test keeps numbers out, since Enum.TryParse also accepts numeric
				// strings. Case is ignored, so "key space" gives KeyCode.Space.
				if (arg == null || !char.IsLetter(arg[0]) || !Enum.TryParse(arg, true, out key)) {
					throw new Exception("no key " + arg);
				}
				Engine.Key(key);
				break;
			case "type":
				// find throws when nothing matches; this check covers a match that has no
				// InputField.
				InputField field = find(arg).GetComponent<InputField>();
				if (field == null) {
					throw new Exception(arg + " has no InputField");
				}
				Engine.Type(field, rest(w));
				break;
			case "set":
				set(find(arg), rest(w));
				break;
			case "show":
				// Without a path the whole scene is printed.
				show(arg == null ? null : find(arg));
				break;
			default:
				throw new Exception("unknown command " + w[0]);
			}
		}

		static string rest(string[] w)
		{
			// Used by the two-argument commands; with fewer than three words it throws.
			if (w.Length < 3) {
				throw new Exception(w[0] + " needs two arguments");
			}
			return w[2];
		}

		// A user acts on a drawn frame: the pending one (a panel's Start) runs before the value is set.
		static void set(GameObject go, string value)
		{
			Engine.Frame();
			Slider slider = go.GetComponent<Slider>();
			Toggle toggle = go.GetComponent<Toggle>();
			if (slider != null) {
				slider.value = float.Parse(value, CultureInfo.InvariantCulture);
			} else if (toggle != null) {
				toggle.isOn = bool.Parse(value);
			} else {
				throw new Exception(go.name + " is no slider or toggle");
			}
			// The value is set between two frames, so the next command sees a frame run after the
			// change.
			Engine.Frame();
		}

		// Every object of the scene, depth first, with its hierarchy path.
		static IEnumerable<KeyValuePair<string, GameObject>> all(Transform t, string path)
		{
			// Pre-order: a parent comes before its children, with paths like Canvas/panel/ok.
			yield return new KeyValuePair<string, GameObject>(path, t.gameObject);
			foreach (Transform child in t) {
				foreach (var p in all(child, path + "/" + child.name)) {
					yield return p;
				}
			}
		}

		static IEnumerable<KeyValuePair<string, GameObject>> scene()
		{
			foreach (GameObject root in Engine.Roots()) {
				foreach (var p in all(root.transform, root.name)) {
					yield return p;
				}
			}
		}

		static GameObject find(string path)
		{
			if (path == null) {
				throw new Exception("no path given");
			}
			// Pass 0 takes only active objects and pass 1 only inactive ones. An inactive match is
			// returned only when no active object matches; within a pass the first in scene order
			// wins.
			for (int pass = 0; pass < 2; pass++) {
				foreach (var p in scene()) {
					// A whole path or a suffix after a slash: "ok" matches Canvas/panel/ok but not
					// Canvas/panel/book.
					bool match = p.Key == path || p.Key.EndsWith("/" + path);
					if (match && p.Value.activeInHierarchy == (pass == 0)) {
						return p.Value;
					}
				}
			}
			throw new Exception("no object " + path);
		}

		// The screen as drawn: the pending frame runs first.
		static void show(GameObject under)
		{
			Engine.Frame();
			Console.WriteLine("scene " + Application.loadedLevelName);
			foreach (var p in scene()) {
				GameObject go = p.Value;
				// Inactive objects are left out. With under given, only under and its descendants
				// are printed, since isUnder also counts the object itself.
				if (!go.activeInHierarchy || (under != null && !isUnder(go.transform, under.transform))) {
					continue;
				}
				string s = p.Key;
				Text text = go.GetComponent<Text>();
				Toggle toggle = go.GetComponent<Toggle>();
				Slider slider = go.GetComponent<Slider>();
				Selectable sel = go.GetComponent<Selectable>();
				Image image = go.GetComponent<Image>();
				SpriteRenderer sr = go.GetComponent<SpriteRenderer>();
				if (text != null) {
					s += " \"" + text.text.Replace("\n", "\\n") + "\"";
				}
				if (toggle != null) {
					s += toggle.isOn ? " [on]" : " [off]";
				}
				if (slider != null) {
					s += " =" + slider.value.ToString(CultureInfo.InvariantCulture);
				}
				if (sel != null && !sel.interactable) {
					s += " (disabled)";
				}
				// An enabled Image's sprite comes first, then an enabled SpriteRenderer's.
				Sprite sprite = image != null && image.enabled ? image.sprite : sr != null && sr.enabled ? sr.sprite : null;
				if (sprite != null) {
					s += " <" + sprite.name + ">";
				}
				// What moves in the world: where it is drawn, and how faded.
				Renderer world = go.GetComponent<Renderer>();
				if (world != null && world.enabled) {
					Vector3 at = go.transform.position;
					// The 0.## format prints at most two decimals and drops trailing zeros: 1.50
					// shows as 1.5, and 2 as 2.
					s += string.Format(CultureInfo.InvariantCulture, " at ({0:0.##}, {1:0.##})", at.x, at.y);
					// Alpha is shown only when below 1, and only for a SpriteRenderer.
					if (sr != null && sr.color.a < 1) {
						s += string.Format(CultureInfo.InvariantCulture, " alpha {0:0.##}", sr.color.a);
					}
				}
				Console.WriteLine(s);
			}
		}

		static bool isUnder(Transform t, Transform root)
		{
			// Walks up the parent chain, starting at t itself.
			for (; t != null; t = t.parent) {
				if (t == root) {
					return true;
				}
			}
			return false;
		}
	}
}
