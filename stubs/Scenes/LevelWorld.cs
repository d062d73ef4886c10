// Stand-in for the world objects that level scenes hold: the waypoint graph, the unit controller with its door,
// workers and heroes, build plots and clickable objects with their stages (as the editor would have saved them).
//
// API (call after LevelUI.build; the waypoints before the units):
//   LevelWorld.waypoints(points, a0, b0, a1, b1, ...)     -> "waypoints" (Graf + CWaypoins), edges as index pairs
//   LevelWorld.units(position, door, workers)             -> "unit_controller" (CUnitController): waypoint (the door),
//       castle, workers/1..7 icons, ControllerCanvas/upgrade_button (buys a worker; shown when max_worker_count > 2)
//   LevelWorld.hero(name, position, type)                  -> CHero (registers itself in CUnitController.heroes)
//   LevelWorld.stage(name, worker_type, worker_count, work_time, next_stage) -> CStage with every field set
//   LevelWorld.obj(object_name, kind, position, stages...) -> CUniversalObject: config.name and name_title = kind,
//       bubble_offset (0, 1), collider, main_image, offset_point, marker_V..V3, marker_X
//   LevelWorld.plot(object_name, water, position)           -> build_place / build_place_water with SpecificFunctions:
//       default_stage, build_<kind>, default_<kind>, weather_<kind> for mill, lumbercamp, mine
using System;
using System.Collections.Generic;
using game;
using UnityEngine;
using UnityEngine.Events;

namespace Scenes
{
	public static class LevelWorld
	{
		public static CWaypoins waypoints(Vector3[] points, params int[] edges)
		{
			GameObject go = Build.obj("waypoints");
			Graf graf = go.AddComponent<Graf>();
			graf.points = new List<Vector3>(points);
			for (int i = 0; i + 1 < edges.Length; i += 2) {
				graf.addNewEdge(new Edge(edges[i], edges[i + 1]));
			}
			return go.AddComponent<CWaypoins>();
		}

		public static CUnitController units(Vector3 position, Vector3 door, int worker_count)
		{
			GameObject go = Build.obj("unit_controller", null, position);
			CUnitController units = go.AddComponent<CUnitController>();
			units.workers = new List<CWorker>();
			units.heroes = new List<CHero>();
			Build.obj("waypoint", go.transform, door);
			CImageHolder castle = Build.spriteObj("castle", go.transform, position).gameObject.AddComponent<CImageHolder>();
			castle.Sprites = new List<Sprite> { Build.sprite("castle1"), Build.sprite("castle2") };
			GameObject icons = Build.obj("workers", go.transform);
			for (int i = 1; i <= 7; i++) {
				Build.spriteObj(i.ToString(), icons.transform, position).gameObject.AddComponent<Animator>();
			}
			GameObject canvas = Build.ui("ControllerCanvas", go.transform);
			canvas.AddComponent<Canvas>();
			UnityEngine.UI.Button buy = Build.button("upgrade_button", canvas.transform, () => units.addWorker());
			LevelUI.hover(buy.gameObject, units.mouseEnterUpgradeButton, units.mouseExitButton);
			for (int i = 0; i < worker_count; i++) {
				units.workers.Add(LevelPrefabs.worker().GetComponent<CWorker>());
			}
			return units;
		}

		public static CHero hero(string name, Vector3 position, E_PEOPLE_TYPE type = E_PEOPLE_TYPE.E_HERO)
		{
			GameObject go = Build.obj(name, null, position);
			CHero hero = go.AddComponent<CHero>();
			hero.hero_type = type;
			Build.spriteObj("image", go.transform, position).gameObject.AddComponent<Animator>();
			Build.slider("timing", go.transform);
			return hero;
		}

		// A stage as Unity deserialises it: every list, event and string set, nothing needed, nothing given.
		public static CStage stage(string name, E_PEOPLE_TYPE worker = E_PEOPLE_TYPE.E_WORKER, int count = 1, float time = 1, int next = -1)
		{
			CStage s = new CStage();
			s.stage_name = name;
			s.need = new CStageNeed();
			s.need.need_res = new CResource();
			s.income = new CStageIncome(new CResource());
			s.worker_type = worker;
			s.worker_count = count;
			s.work_time = time;
			s.worker_animation = string.Empty;
			s.worker_postfix_animation = string.Empty;
			s.animation = new CStageAnimation();
			s.animation.finish_events = new UnityEvent();
			s.start_dialog = new CObjectDialog();
			s.finish_dialog = new CObjectDialog();
			s.add_objective = new List<string>();
			s.award_progress = string.Empty;
			s.bubble_text = string.Empty;
			s.next_stage = next;
			s.next_stage_name = string.Empty;
			s.linked_object = new CStageLinkedObject();
			return s;
		}

		public static CObjectConfig config(string kind, params CStage[] stages)
		{
			CObjectConfig c = (CObjectConfig)Activator.CreateInstance(typeof(CObjectConfig), true);
			c.name = kind;
			c.name_title = kind;
			c.default_sound = string.Empty;
			c.upgrade_price = new CStageUpgrade();
			c.upgrade_price.need.need_res = new CResource();
			c.arr_stage = stages;
			return c;
		}

		public static CUniversalObject obj(string object_name, string kind, Vector3 position, params CStage[] stages)
		{
			GameObject go = Build.obj(object_name, null, position);
			Build.collider(go);
			Build.spriteObj("main_image", go.transform, position);
			Build.obj("offset_point", go.transform, position + new Vector3(0, -0.4f));
			foreach (string marker in new string[] { "marker_V", "marker_V2", "marker_V3", "marker_X" }) {
				SpriteRenderer r = Build.spriteObj(marker, go.transform, position + new Vector3(0, 0.6f));
				r.enabled = false;
				r.gameObject.AddComponent<Animator>();
			}
			CUniversalObject u = go.AddComponent<CUniversalObject>();
			u.config = config(kind, stages);
			u.config.bubble_offset = new Vector3(0, 1);
			return u;
		}

		static readonly string[] kinds = { "mill", "lumbercamp", "mine" };

		public static CUniversalObject plot(string object_name, bool water, Vector3 position)
		{
			CResource[] prices = { new CResource(0, 40, 0, 0, 0), new CResource(60, 0, 0, 0, 0), new CResource(0, 60, 0, 0, 0) };
			CResource[] incomes = { new CResource(20, 0, 0, 0, 0), new CResource(0, 20, 0, 0, 0), new CResource(0, 0, 0, 20, 0) };
			E_WEATHER_STATES[] weathers = water
				? new E_WEATHER_STATES[] { E_WEATHER_STATES.E_WAVE, E_WEATHER_STATES.E_SUN, E_WEATHER_STATES.E_WAVE }
				: new E_WEATHER_STATES[] { E_WEATHER_STATES.E_RAIN_CLOUD, E_WEATHER_STATES.E_RAIN_CLOUD, E_WEATHER_STATES.E_WIND };
			List<CStage> stages = new List<CStage>();
			CStage empty = stage("default_stage", E_PEOPLE_TYPE.E_EMPTY, 0, 0, 0);
			empty.specific_function = water ? "showBuildPanelWater" : "showBuildPanel";
			stages.Add(empty);
			for (int i = 0; i < 3; i++) {
				CStage build = stage("build_" + kinds[i], E_PEOPLE_TYPE.E_WORKER, 1, 3, 0);
				build.need.need_res = prices[i];
				build.specific_function = "buildingReady";
				build.next_stage_name = "default_" + kinds[i];
				build.animation.finish_anim.Add(node("main_image", "invisible"));
				build.animation.finish_anim.Add(node(kinds[i] + "_image", "visible"));
				stages.Add(build);
			}
			for (int i = 0; i < 3; i++) {
				CStage work = stage("default_" + kinds[i], E_PEOPLE_TYPE.E_WORKER, 3, 2, 0);
				work.income.income_res = incomes[i];
				work.specific_function = "buildingFinishStage";
				stages.Add(work);
			}
			for (int i = 0; i < 3; i++) {
				CStage weather = stage("weather_" + kinds[i], E_PEOPLE_TYPE.E_WORKER, 1, 2, 0);
				weather.weather = weathers[i];
				weather.next_stage_name = "default_" + kinds[i];
				stages.Add(weather);
			}

			CUniversalObject u = obj(object_name, water ? "build_place_water" : "build_place", position, stages.ToArray());
			Transform t = u.transform;
			foreach (string kind in kinds) {
				SpriteRenderer image = Build.spriteObj(kind + "_image", t, position);
				image.enabled = false;
				image.gameObject.AddComponent<Animator>();
			}
			SpriteRenderer arrow = Build.spriteObj("arrow", t, position + new Vector3(0.5f, 0.5f));
			arrow.gameObject.AddComponent<Animator>();
			Build.spriteObj("arrow_marker", arrow.transform, arrow.transform.position);
			GameObject canvas = Build.ui("Canvas", t);
			canvas.transform.position = position + new Vector3(0, -0.8f);
			canvas.AddComponent<Canvas>().enabled = false;
			SpecificFunctions f = u.gameObject.AddComponent<SpecificFunctions>();
			UnityEngine.UI.Button up = Build.button("upgrade_button", canvas.transform, f.upgradeBuilding);
			up.GetComponent<UnityEngine.UI.Image>().enabled = false;
			LevelUI.hover(up.gameObject, f.mouseEnterUpgradeButton, f.mouseExitButton);
			UnityEngine.UI.Button down = Build.button("break_button", canvas.transform, f.breakBuilding);
			LevelUI.hover(down.gameObject, f.mouseEnterBreakButton, f.mouseExitButton);
			return u;
		}

		public static CNodeState node(string name, string state)
		{
			CNodeState n = new CNodeState();
			n.node = name;
			n.state = state;
			return n;
		}
	}
}
