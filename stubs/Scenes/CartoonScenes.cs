// Stand-in for Unity's cartoon scenes: the story slides (CCartoonScene), its ending part and the skip button.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using game;

namespace Scenes
{
	public static class CartoonScenes
	{
		public static void register()
		{
			Engine.Scenes["AllCartoon"] = () => build("allcartoon", 3, new List<bool> { true, false, true }, "level1");
			Engine.Scenes["cartoon1"] = () => build("cartoon1", 2, new List<bool> { true, false }, "level2");
			Engine.Scenes["cartoon2"] = () => build("cartoon2", 2, new List<bool> { false, true }, "level3");
		}

		// Captions are the text keys NAME_1..NAME_n; the skip button jumps to the one-slide ending part NAME_end.
		static void build(string name, int slides, List<bool> soft, string next_scene)
		{
			Persistent.build();
			Build.camera();
			GameObject canvas = Build.canvas();
			List<string> keys = new List<string>();
			for (int i = 1; i <= slides; i++) {
				keys.Add(name + "_" + i);
			}
			CCartoonScene story = part("cartoon", canvas.transform, keys, soft, next_scene);
			CCartoonScene ending = part("cartoon_end", canvas.transform, new List<string> { name + "_end" }, new List<bool> { true }, next_scene);
			ending.gameObject.SetActive(false);
			story.NextCartoon = ending;
			Build.text("Text", canvas.transform);
			Button skip = Build.button("skip_button", canvas.transform);
			Build.text("label", skip.transform, "%cartoon_skip%");
		}

		static CCartoonScene part(string part_name, Transform parent, List<string> keys, List<bool> soft, string next_scene)
		{
			CCartoonScene cartoon = Build.ui(part_name, parent).AddComponent<CCartoonScene>();
			cartoon.strings = keys;
			cartoon.isSoftMusic = soft;
			cartoon.next_scene = next_scene;
			for (int i = 1; i <= keys.Count; i++) {
				// Each slide image gets its own 1x1 blank sprite named after its caption key, so
				// show prints the key in place of art.
				Build.image("scene" + i, cartoon.transform).sprite = Build.sprite(keys[i - 1]);
			}
			return cartoon;
		}
	}
}
