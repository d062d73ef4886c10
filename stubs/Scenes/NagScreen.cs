// Stand-in for Unity's NagScreen: the plain screen a demo build shows after its last level.
using UnityEngine;
using game;

namespace Scenes
{
	public static class NagScreen
	{
		public static void build()
		{
			Persistent.build();
			Build.camera();
			GameObject canvas = Build.canvas();
			Build.image("nag_image", canvas.transform);
			Build.text("nag_text", canvas.transform, "%nag_text%");
			Build.button("menu_button", canvas.transform, () => CSceneManager.Instance.moveToScene("MainMenuScene"), "%Menu%");
		}
	}
}
