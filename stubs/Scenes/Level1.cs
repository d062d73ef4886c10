// Stand-in for the scene "level1": the shared level UI and a small village - two build plots, two trees, a crystal
// rock, a snake on the road that only the hero can drive off, a chest behind it and ruins that need stone.
using game;
using UnityEngine;

namespace Scenes
{
	public static class Level1
	{
		public static void build()
		{
			Persistent.build();
			LevelUI ui = LevelUI.build(1, cfg => {
				cfg.start_resorce = new CResource(50, 100, 50, 50, 0);
				cfg.ground_mine_lock = true;
				cfg.fairy_upgrade_count = -1;
				cfg.max_worker_count = 3;
				cfg.next_cartoon = "cartoon1";
				cfg.objectives.Add(LevelUI.objective("obj_trees", "tree", -1, 2));
				cfg.objectives.Add(LevelUI.objective("obj_mill", "build_place", 5, 1));
			});
			Build.ui("hero_skills", ui.root).AddComponent<CInGameHeroSkills>();

			// 0 is the door; the road runs right to 4, with branches up to the plots (5, 6) and the ruins (7).
			LevelWorld.waypoints(new Vector3[] {
				new Vector3(-6, -2), new Vector3(-3, -2), new Vector3(0, -2), new Vector3(3, -2), new Vector3(6, -2),
				new Vector3(-3, 1), new Vector3(0, 1), new Vector3(3, 1) },
				0, 1, 1, 2, 2, 3, 3, 4, 1, 5, 2, 6, 6, 7);
			LevelWorld.units(new Vector3(-7, -2), new Vector3(-6, -2), 2);
			LevelWorld.hero("hero", new Vector3(-6.5f, -1));

			LevelWorld.plot("build_place", false, new Vector3(-3, 1.6f));
			LevelWorld.plot("build_place_water", true, new Vector3(0, 1.6f));

			tree("tree1", new Vector3(-3, -1.3f));
			tree("tree2", new Vector3(0, -1.3f));

			CStage dig = LevelWorld.stage("dig", E_PEOPLE_TYPE.E_WORKER, 1, 2, 2);
			dig.need.need_res.food = 20;
			dig.income.income_res.stone = 10;
			dig.income.income_object.Add(new CObjectCount("crystals", 2));
			dig.income.income_object_hide.Add(new CObjectCount("rag", 1));
			CStage dig_deep = LevelWorld.stage("dig_deep", E_PEOPLE_TYPE.E_WORKER, 1, 2);
			dig_deep.need.need_object.Add(new CObjectCount("crystals", 2));
			dig_deep.income.income_res.gold = 20;
			LevelWorld.obj("crystal_rock", "crystal_rock", new Vector3(1, -2.8f), dig, dig_deep);

			CStage bite = LevelWorld.stage("snake", E_PEOPLE_TYPE.E_HERO, 1, 1);
			bite.income.income_res.repute = 10;
			bite.start_danger = true;
			LevelWorld.obj("snake", "snake", new Vector3(3, -1.3f), bite);

			CStage open = LevelWorld.stage("open", E_PEOPLE_TYPE.E_WORKER, 1, 1);
			open.income.income_res.gold = 30;
			open.income.income_res.repute = 5;
			LevelWorld.obj("chest", "chest", new Vector3(6, -1.3f), open);

			CStage restore = LevelWorld.stage("restore", E_PEOPLE_TYPE.E_WORKER, 2, 3);
			restore.need.need_res.stone = 80;
			restore.income.income_res.repute = 10;
			LevelWorld.obj("ruins", "ruins", new Vector3(3, 1.6f), restore);
			Scenery.level();
		}

		static void tree(string name, Vector3 position)
		{
			CStage chop = LevelWorld.stage("chop", E_PEOPLE_TYPE.E_WORKER, 1, 2);
			chop.income.income_res.wood = 20;
			chop.income.income_res.repute = 5;
			chop.sound = Resources.Load<AudioClip>("Sounds/click");
			LevelWorld.obj(name, "tree", position, chop);
		}
	}
}
