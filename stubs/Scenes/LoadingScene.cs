// Stand-in for the LoadingScene scene file: the progress bar and pictures that CLoadingScene shows while the next scene loads.
using game;
using UnityEngine;
using UnityEngine.UI;

namespace Scenes
{
	public static class LoadingScene
	{
		public static void build()
		{
			Persistent.build();
			Build.camera();
			Transform canvas = Build.canvas().transform;
			Transform pictures = Build.ui("pictures", canvas).transform;
			GameObject[] shown = new GameObject[3];
			for (int i = 0; i < shown.Length; i++) {
				shown[i] = Build.image("picture" + (i + 1), pictures, i == 0).gameObject;
			}
			Image bar = Build.image("progress_bar", canvas);
			Build.text("loading_text", canvas, "%Loading%");

			CLoadingScene loading = Build.add<CLoadingScene>("CLoadingScene");
			loading.progress = bar;
			loading.pictures = shown;
		}
	}
}
