// Stand-in for the scenes list of Unity's build settings and the prefabs under Resources.
using UnityEngine;

namespace Scenes
{
	public static class SceneRegistry
	{
		public static void register()
		{
			Engine.Scenes["LogoScene"] = LogoScene.build;
			Engine.Scenes["LoadingScene"] = LoadingScene.build;
			Engine.Scenes["MainMenuScene"] = MainMenuScene.build;
			Engine.Scenes["MapScene"] = MapScene.build;
			Engine.Scenes["NagScreen"] = NagScreen.build;
			Engine.Scenes["level1"] = Level1.build;
			Engine.Scenes["level2"] = Level2.build;
			Engine.Scenes["level3"] = Level3.build;
			CartoonScenes.register();
			LevelPrefabs.register();
			Level2.register();
			Level3.register();
		}
	}
}
