// Stand-in for the scene "level2" and the prefabs only it uses: four weather tokens (rain, sun, wind, moon), objects
// that need them, a goblin cave that makes the road dangerous, enemy bases (goblin, fairy, mouse, spirit), a tower, a
// hero cannon, a reducing tower, a pirate cannon, a swamp that slows units and a flying demon that drops stones.
using System.Collections.Generic;
using game;
using UnityEngine;

namespace Scenes
{
	public static class Level2
	{
		static readonly E_WEATHER_STATES[] weathers = {
			E_WEATHER_STATES.E_RAIN_CLOUD, E_WEATHER_STATES.E_SUN, E_WEATHER_STATES.E_WIND, E_WEATHER_STATES.E_MOON
		};

		// 0 is the door; the road runs east 1-2-3-8; 4 (the goblin cave) is north of 2 with the chest (5) behind it;
		// 6-7 is the fairies' path north-west of 1.
		static readonly Vector3[] points = {
			new Vector3(-7, -1), new Vector3(-4, -1), new Vector3(-1, -1), new Vector3(2, -1), new Vector3(-1, 2),
			new Vector3(-1, 4), new Vector3(-4, 2), new Vector3(-7, 3), new Vector3(5, -1)
		};

		public static void register()
		{
			foreach (E_WEATHER_STATES w in weathers) {
				E_WEATHER_STATES type = w;
				Engine.Prefabs[CommonIncludes.weatherAsString(type) + "_weather"] = () => token(type);
			}
			Engine.Prefabs["goblin"] = () => enemy("goblin", E_WEATHER_STATES.E_SUN, false);
			Engine.Prefabs["fairy"] = () => enemy("fairy", E_WEATHER_STATES.E_MOON, true);
			Engine.Prefabs["mouse"] = () => enemy("mouse", E_WEATHER_STATES.E_WIND, false);
			Engine.Prefabs["spirit"] = () => enemy("spirit", E_WEATHER_STATES.E_RAIN_CLOUD, true);
		}

		public static void build()
		{
			Persistent.build();
			LevelUI ui = LevelUI.build(2, cfg => {
				cfg.start_resorce = new CResource(50, 50, 50, 50, 0);
				cfg.next_cartoon = "cartoon2";
				cfg.objectives.Add(LevelUI.objective("obj_cave", "cave", -1, 1));
				cfg.objectives.Add(LevelUI.objective("obj_giant", "giant", -1, 1));
			});
			weatherBar(ui.weather);
			Build.ui("hero_skills", ui.root).AddComponent<CInGameHeroSkills>();

			LevelWorld.waypoints(points, 0, 1, 1, 2, 2, 3, 3, 8, 2, 4, 4, 5, 1, 6, 6, 7);
			LevelWorld.units(new Vector3(-8, -1), points[0], 2);
			LevelWorld.hero("hero", new Vector3(-6.5f, -2.8f));

			weatherObj("field", new Vector3(-7.5f, 1), E_WEATHER_STATES.E_RAIN_CLOUD, new CResource(10, 0, 0, 0, 0));
			weatherObj("tree", new Vector3(4.5f, 3.5f), E_WEATHER_STATES.E_SUN, new CResource(0, 10, 0, 0, 0));
			weatherObj("windmill", new Vector3(4, -3), E_WEATHER_STATES.E_WIND, new CResource(0, 0, 10, 0, 0));
			weatherObj("lily", new Vector3(-5.5f, -3.3f), E_WEATHER_STATES.E_MOON, new CResource(0, 0, 0, 10, 0));
			CUniversalObject cave = weatherObj("cave", points[4], E_WEATHER_STATES.E_RAIN_CLOUD, new CResource());
			cave.config.arr_stage[0].start_danger = true;
			workerObj("chest", new Vector3(-1, 4.5f), new CResource(0, 0, 10, 0, 0));
			// CUniversalObject plays "hide_leafs" on a bush's image when its worker is called off.
			CUniversalObject bush = workerObj("bush", new Vector3(2.5f, -1.6f), new CResource(10, 0, 0, 0, 0));
			CommonIncludes.getChildGameObject(bush.gameObject, "main_image").AddComponent<Animator>();
			bush.config.arr_stage[0].need.need_res.food = 10;
			workerObj("berry", new Vector3(-7.3f, 3.3f), new CResource(5, 0, 0, 0, 0));
			CStage dance = LevelWorld.stage("fairy_ring", E_PEOPLE_TYPE.E_HERO, 1, 3);
			dance.income.income_res.repute = 5;
			LevelWorld.obj("fairy_ring", "fairy_ring", new Vector3(-6, 3.9f), dance);

			enemies(cave);
			towers();
			swamp();
			demon();
		}

		// Tokens rest at "weather<i>_pos"; "image<i>" holds the slot's art, its hint and its ready flash.
		static void weatherBar(CWeatherController bar)
		{
			bar.transform.position = new Vector3(-0.85f, -4.84f, 0);
			bar.ready_sound_clip = Resources.Load<AudioClip>("Sounds/click");
			for (int i = 0; i < weathers.Length; i++) {
				Vector3 spot = bar.transform.position + new Vector3(-3 + 1.5f * i, 0);
				bar.weather_types.Add(weathers[i]);
				Build.obj("weather" + i + "_pos", bar.transform, spot);
				GameObject image = CommonIncludes.getChildGameObject(bar.gameObject, "image" + i);
				if (image == null) {
					image = Build.obj("image" + i, bar.transform);
					Build.spriteObj("hg", image.transform, spot);
					Build.spriteObj("weather_hint", image.transform, spot);
				}
				bar.hints.Add(CommonIncludes.getChildGameObject(image, "weather_hint").AddComponent<Animator>());
				Build.obj("flash", image.transform, spot).AddComponent<ParticleSystem>();
			}
		}

		static CUniversalObject weatherObj(string name, Vector3 position, E_WEATHER_STATES weather, CResource income, float time = 2)
		{
			CStage s = LevelWorld.stage(name, E_PEOPLE_TYPE.E_WORKER, 0, time);
			s.weather = weather;
			s.income.income_res = income;
			return LevelWorld.obj(name, name, position, s);
		}

		static CUniversalObject workerObj(string name, Vector3 position, CResource income)
		{
			CStage s = LevelWorld.stage(name, E_PEOPLE_TYPE.E_WORKER, 1, 2);
			s.income.income_res = income;
			return LevelWorld.obj(name, name, position, s);
		}

		// Goblins walk from the cave to point 1 and back (the cave stops them once flooded), fairies fly 6-7, a mouse
		// runs 8 -> 3 and goes away, a spirit flies 3 -> 8 and stays.
		static void enemies(CUniversalObject cave)
		{
			CEnemyController ec = Build.add<CEnemyController>("enemy_controller");
			ec.enemy = new List<CEnemy>();
			ec.enemies_base = new List<EnemyBase> {
				enemyBase(cave.gameObject, 1, E_ENEMY_TYPES.ENEMY_GOBLIN, 2, 20, 15),
				enemyBase(Build.obj("fairy_base", null, points[6]), 7, E_ENEMY_TYPES.ENEMY_FAIRY, 1, 20, 12),
				enemyBase(Build.obj("mouse_base", null, points[8]), 3, E_ENEMY_TYPES.ENEMY_MOUSE_RUN, 1, 30, 20),
				enemyBase(Build.obj("spirit_base", null, points[3]), 8, E_ENEMY_TYPES.ENEMY_SPIRIT, 1, 30, 18)
			};
			ec.enemies_base[0].respawn_object = cave;
		}

		static EnemyBase enemyBase(GameObject from, int to, E_ENEMY_TYPES type, int max_count, float timer, float start_timer)
		{
			EnemyBase b = new EnemyBase();
			b.from = from;
			b.to = Build.obj(from.name + "_to", null, points[to]);
			b.enemy_type = type;
			b.max_count = max_count;
			b.timer = timer;
			b.start_timer = start_timer;
			return b;
		}

		// A tower that shoots sunny enemies while the sun works on it; a hero cannon aiming at the rock, a reducing tower
		// aiming at the giant; a pirate cannon that shoots the ship on its own.
		static void towers()
		{
			CUniversalObject tower = weatherObj("tower", new Vector3(2, 1.5f), E_WEATHER_STATES.E_SUN, new CResource(), 6);
			tower.config.arr_stage[0].stage_name = "work_stage";
			tower.config.arr_stage[0].next_stage = 1;
			tower.gameObject.AddComponent<CTower>().bullet_timer = 1;
			Build.spriteObj("bullet", tower.transform, tower.transform.position + new Vector3(0, 0.5f)).enabled = false;

			cannon("cannon", new Vector3(-0.8f, -0.7f)).gameObject.AddComponent<CCannon>();
			aim(weatherObj("rock", new Vector3(3, 3), E_WEATHER_STATES.E_CANNON, new CResource(0, 0, 0, 20, 0), 0));

			CUniversalObject reducer = cannon("reducer", new Vector3(4, -0.7f));
			reducer.gameObject.AddComponent<CReducingTower>();
			GameObject sphere = Build.ui("sphere", reducer.transform);
			sphere.transform.position = reducer.transform.position + new Vector3(0, 0.5f);
			foreach (string part in new string[] { "main_ray", "end", "start_1", "start_2", "start_3" }) {
				Build.ui(part, sphere.transform);
			}
			CUniversalObject giant = weatherObj("giant", new Vector3(6.5f, 1.5f), E_WEATHER_STATES.E_REDUCER, new CResource(), 0);
			giant.config.arr_stage[0].last_stage_visible = true;
			aim(giant);

			CUniversalObject ship = weatherObj("ship", new Vector3(8.5f, -2), E_WEATHER_STATES.E_CANNON, new CResource(), 0);
			CUniversalObject pirate = cannon("pirate_cannon", new Vector3(6.5f, -3.5f));
			pirate.config.arr_stage[0].not_press = true;
			pirate.gameObject.AddComponent<CCannon>().pirateTarget = ship;
		}

		// A cannon the hero mans ("cannon_fire": it aims, then a worker reloads it), with the parts CCannon looks up.
		static CUniversalObject cannon(string name, Vector3 position)
		{
			CStage fire = LevelWorld.stage("aim", E_PEOPLE_TYPE.E_HERO, 1, 0, 2);
			fire.worker_animation = "cannon_fire";
			CUniversalObject c = LevelWorld.obj(name, name, position, fire, LevelWorld.stage("reload", E_PEOPLE_TYPE.E_WORKER, 1, 2, 1));
			Transform t = c.transform;
			GameObject ball = Build.spriteObj("cannonball", t, position).gameObject;
			Build.obj("blast", Build.obj("holder", ball.transform, position).transform, position).AddComponent<ParticleSystem>();
			Build.spriteObj("capitan", t, position).gameObject.AddComponent<Animator>();
			CommonIncludes.getChildGameObject(c.gameObject, "main_image").AddComponent<Animator>();
			Build.obj("bam_particle", t, position).AddComponent<ParticleSystem>();
			GameObject effects = Build.obj("target_effects", t, position);
			Build.obj("smoke", effects.transform, position).AddComponent<ParticleSystem>();
			Build.spriteObj("exclamation", effects.transform, position).gameObject.SetActive(false);
			return c;
		}

		// The target's fire button, shown while a cannon of the target's weather is manned.
		static void aim(CUniversalObject target)
		{
			CAim aim = Build.obj("aim", target.transform, target.transform.position).AddComponent<CAim>();
			Build.button("fire_button", aim.transform, aim.FireToMe);
		}

		// Mud around waypoint 1 slows whoever leaves that point until the sun dries it (its ground image shows).
		static void swamp()
		{
			CStage mud = LevelWorld.stage("swamp", E_PEOPLE_TYPE.E_WORKER, 0, 2);
			mud.weather = E_WEATHER_STATES.E_SUN;
			mud.last_stage_visible = true;
			mud.animation.finish_anim.Add(LevelWorld.node("ground_image", "visible"));
			CUniversalObject s = LevelWorld.obj("swamp", "swamp", new Vector3(-4, -2.2f), mud);
			Vector3 p = points[1];
			PolygonCollider2D zone = Build.obj("slow_zone", s.transform, p).AddComponent<PolygonCollider2D>();
			zone.points = new Vector2[] { new Vector2(-0.7f, -0.7f), new Vector2(0.7f, -0.7f), new Vector2(0.7f, 0.7f), new Vector2(-0.7f, 0.7f) };
			Build.spriteObj("ground_image", s.transform, p).enabled = false;
			s.gameObject.AddComponent<CSlowEffect>();
		}

		// The moon wakes the demon; it flies twice (10 s each) and each flight drops its stones, left then right.
		static void demon()
		{
			CStage sleep = LevelWorld.stage("sleep", E_PEOPLE_TYPE.E_WORKER, 0, 2, 2);
			sleep.weather = E_WEATHER_STATES.E_MOON;
			CStage fly1 = LevelWorld.stage("fly1", E_PEOPLE_TYPE.E_EMPTY, 0, 0, 3);
			CStage fly2 = LevelWorld.stage("fly2", E_PEOPLE_TYPE.E_EMPTY, 0, 0, -1);
			fly1.not_press = fly2.not_press = fly2.last_stage_visible = true;
			fly1.stage_time = fly2.stage_time = 10;
			CUniversalObject demon = LevelWorld.obj("demon", "demon", new Vector3(7, 3.5f), sleep, fly1, fly2);
			FlyDemonController fly = Build.obj("fly", demon.transform, demon.transform.position).AddComponent<FlyDemonController>();
			fly.stage1_left = new List<CUniversalObject> { stone("stone1", new Vector3(5.5f, 4.8f)) };
			fly.stage1_right = new List<CUniversalObject> { stone("stone2", new Vector3(8.5f, 4.8f)) };
			fly.stage2_left = new List<CUniversalObject> { stone("stone3", new Vector3(8.5f, 3)) };
			fly.stage2_right = new List<CUniversalObject>();
		}

		// A stone hanging in the air until the demon drops it; then a worker can break it for stone.
		static CUniversalObject stone(string name, Vector3 position)
		{
			CStage hang = LevelWorld.stage("hang", E_PEOPLE_TYPE.E_EMPTY, 0, 0, 2);
			hang.not_press = true;
			CStage fallen = LevelWorld.stage("fallen", E_PEOPLE_TYPE.E_WORKER, 1, 2);
			fallen.income.income_res.stone = 5;
			return LevelWorld.obj(name, "falling_stone", position, hang, fallen);
		}

		// A token: its image, the zone that finds the target while held (green/red), the work bar; a 3D collider.
		static GameObject token(E_WEATHER_STATES type)
		{
			GameObject root = Build.obj(CommonIncludes.weatherAsString(type) + "_weather");
			root.AddComponent<CWeather>().weather_type = type;
			root.AddComponent<BoxCollider>();
			Build.spriteObj("image", root.transform, Vector3.zero);
			GameObject zone = Build.obj("zone", root.transform);
			zone.layer = 2;
			Build.collider(zone);
			zone.AddComponent<Animator>();
			Build.slider("timing", root.transform);
			return root;
		}

		// An enemy: the collider that scares workers and takes the pointer, its animated image, where a token sits on
		// it, and the arrow shown on hover.
		static GameObject enemy(string name, E_WEATHER_STATES weather, bool flying)
		{
			GameObject root = Build.obj(name);
			CEnemy e = root.AddComponent<CEnemy>();
			e.weather = weather;
			e.isFlying = flying;
			Build.collider(root);
			Build.spriteObj("image", root.transform, Vector3.zero).gameObject.AddComponent<Animator>();
			Build.obj("weather_pos", root.transform, new Vector3(0, 0.8f));
			Build.spriteObj("arrow", root.transform, new Vector3(0, 1)).gameObject.AddComponent<Animator>();
			return root;
		}
	}
}
