// Stand-in for the persistent singletons that every scene file of the game holds; their Awake keeps the first copy.
using System.Collections.Generic;
using game;
using UnityEngine;

namespace Scenes
{
	public static class Persistent
	{
		public static void build()
		{
			Build.add<CProfileManager>("CProfileManager");

			CGameController game = Build.add<CGameController>("CGameController");
			game.game_cursor = cursor("game_cursor");
			game.hit_cursor = cursor("hit_cursor");
			game.finger_cursor = cursor("finger_cursor");
			game.build_cursor = cursor("build_cursor");
			game.attack_cursor = cursor("attack_cursor");
			game.heal_cursor = cursor("heal_cursor");

			// Gold times in seconds, indexed by level number mod 100.
			CLevelsConfig levels = Build.add<CLevelsConfig>("CLevelsConfig");
			levels.LevelsGoldTime = new List<float> { 0, 240, 300, 360 };
			levels.ExtraLevelsGoldTime = new List<float> { 0, 300 };
			levels.CollectorGoldTime = new List<float> { 0, 300 };

			Build.add<TextReplaceController>("TextReplaceController");
			Build.add<CAwardLevelsHolder>("CAwardLevelsHolder");

			CSoundManager sound = Build.add<CSoundManager>("CSoundManager");
			sound.click_clip = Resources.Load<AudioClip>("Sounds/click");
			sound.cartoon_clip = Resources.Load<AudioClip>("Sounds/cartoon");

			Build.add<CSceneManager>("CSceneManager");
			Build.add<CScreenResolutionController>("CScreenResolutionController");
		}

		static Texture2D cursor(string name)
		{
			Texture2D t = new Texture2D(1, 1);
			t.name = name;
			return t;
		}
	}
}
