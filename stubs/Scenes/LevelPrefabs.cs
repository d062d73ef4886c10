// Stand-in for the prefabs under Resources that every level loads: the flying income text and the worker.
using game;
using UnityEngine;
using UnityEngine.UI;

namespace Scenes
{
	public static class LevelPrefabs
	{
		public static void register()
		{
			Engine.Prefabs["IncomeText"] = incomeText;
			Engine.Prefabs["worker"] = worker;
		}

		// CLevelController parents it under its incomes panel; CIncomeText sets the text and the icon.
		public static GameObject incomeText()
		{
			GameObject go = Build.ui("IncomeText", null);
			go.AddComponent<Text>();
			go.AddComponent<CIncomeText>();
			Build.image("icon", go.transform);
			return go;
		}

		// The worker prefab; levels also place it in the scene for the workers they start with.
		public static GameObject worker()
		{
			GameObject go = Build.obj("worker");
			go.AddComponent<CWorker>();
			Build.spriteObj("image", go.transform, Vector3.zero).gameObject.AddComponent<Animator>();
			Build.spriteObj("star", go.transform, new Vector3(0, 0.5f)).enabled = false;
			Build.slider("timing", go.transform);
			return go;
		}
	}
}
