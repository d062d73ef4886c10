// Stand-in for the main menu's puzzle panel: the picture, one cover (puzzle) a hidden piece, and their tip.
using UnityEngine;
using UnityEngine.UI;
using game;

namespace Scenes
{
	public static class PuzzlePanel
	{
		// The levels that hide a piece: plain, extra (1xx) and collection (1xxx) ones.
		static readonly int[] levels = { 3, 8, 15, 104, 110, 1007 };

		public static GameObject build(Transform parent)
		{
			GameObject root = Build.ui("puzzle_panel", parent, false);
			root.AddComponent<Image>().sprite = Build.sprite();
			Build.text("title", root.transform, "%Extras_Puzzle%");
			Build.button("close_button", root.transform, () => Object.FindObjectOfType<CMainMenuScene>().hideCurrentPanel(), "%Back%");
			Build.image("picture", root.transform).sprite = Build.sprite("puzzle_picture");
			for (int i = 0; i < levels.Length; i++) {
				Image cover = Build.image("cover_" + levels[i], root.transform);
				cover.GetComponent<RectTransform>().anchoredPosition = new Vector2(100 * (i % 3), -100 * (i / 3));
				Build.collider(cover.gameObject, 100, 100);
				cover.gameObject.AddComponent<puzzle>().level = levels[i];
			}
			GameObject tip = Build.ui("Tip", root.transform, false);
			tip.AddComponent<Image>().sprite = Build.sprite();
			Build.text("Text", tip.transform);
			return root;
		}
	}
}
