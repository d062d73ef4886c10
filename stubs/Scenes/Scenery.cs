// Stand-in for the scenery that the main menu and level scene files hold: the decorative objects and small animation
// scripts (birds, lamps, door, trees, the menu's dragon and friends), with the fields and event wiring the editor saved.
using game;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace Scenes
{
	public static class Scenery
	{
		// The menu: the logo named in Config.xml, a sign in its bitmap font, a 3D bird, and the pictures that MMAnim
		// and DragonFireController animate when hovered or clicked.
		public static void menu(Transform canvas)
		{
			Build.image("logo", canvas).gameObject.AddComponent<CLogoChange>();

			Transform root = Build.obj("scenery").transform;
			MMAnim anim = root.gameObject.AddComponent<MMAnim>();

			GameObject airship = Build.spriteObj("airship", root, new Vector3(-5, 3)).gameObject;
			on(airship, EventTriggerType.PointerEnter, () => anim.airshipAnim(airship));
			GameObject feather = Build.spriteObj("feather", root, new Vector3(-6, -3)).gameObject;
			on(feather, EventTriggerType.PointerEnter, () => anim.featherAnim(feather));

			GameObject dragon = Build.spriteObj("dragon", root, new Vector3(6, -2)).gameObject;
			Build.obj("fire", dragon.transform, new Vector3(5, -1.5f)).AddComponent<ParticleSystem>();
			DragonFireController fire = dragon.AddComponent<DragonFireController>();
			on(dragon, EventTriggerType.PointerEnter, fire.StartFire);
			on(dragon, EventTriggerType.PointerExit, fire.StopFire);
			GameObject leg = animated(Build.spriteObj("leg", dragon.transform, new Vector3(6.5f, -3)), "walk");
			on(leg, EventTriggerType.PointerClick, () => anim.slowLeg(leg));
			GameObject tail = Build.spriteObj("tail", dragon.transform, new Vector3(7.5f, -2.5f)).gameObject;
			on(tail, EventTriggerType.PointerEnter, () => anim.tailScale(tail));

			GameObject girl = Build.spriteObj("girl", root, new Vector3(-7, -1)).gameObject;
			GameObject eye = animated(Build.spriteObj("eye", girl.transform, new Vector3(-7, -0.5f)), "open");
			on(girl, EventTriggerType.PointerClick, () => anim.girlEye(eye));

			Build.obj("bird", root).AddComponent<CBird_3D>().gameObject.AddComponent<MeshRenderer>();

			// The pictures' idle animations start one at a time.
			AnimationActivator activator = root.gameObject.AddComponent<AnimationActivator>();
			activator.ActivationDeltaTime = 0.5f;
			activator.Animators = new Animator[] { eye.GetComponent<Animator>(), leg.GetComponent<Animator>() };
			foreach (Animator a in activator.Animators) {
				a.enabled = false;
			}

			TextMesh sign = Build.obj("sign", root, new Vector3(0, 4)).AddComponent<TextMesh>();
			sign.text = "Welcome";
			sign.font = new Font("sign_font");
			FillingFont filling = sign.gameObject.AddComponent<FillingFont>();
			filling.instruction = Resources.Load<TextAsset>("Fonts/sign_font");
			filling.characterSpace = 2;
			filling.pictureSize = new Vector2(128, 32);
		}

		// The level's background life, under one root so its names stay apart from the level's own objects.
		public static void level()
		{
			Transform root = Build.obj("scenery").transform;

			SpriteRenderer bird = Build.spriteObj("bird", root, Vector3.zero);
			bird.gameObject.AddComponent<Animator>();
			CBird fly = bird.gameObject.AddComponent<CBird>();
			fly.birdType = CBird.Bird.seagull;
			foreach (string kind in new string[] { "bird1", "bird2", "bird3", "parrot", "seagull" }) {
				fly.BirdAnimations.Add(controller(kind, "fly"));
			}

			// A lit house and a barn not yet shown: lamps take their house's visibility at start.
			lamp(Build.spriteObj("house", root, new Vector3(-5, 3)));
			SpriteRenderer barn = Build.spriteObj("barn", root, new Vector3(5, 3));
			barn.enabled = false;
			lamp(barn);

			Build.spriteObj("dark", root, new Vector3(0, 0, 50)).gameObject.AddComponent<CDark>();

			CDoor door = Build.obj("door", root, new Vector3(-7, 3)).AddComponent<CDoor>();
			door.speed = 45;
			door.maxAngle = 90;
			// CDoor swings its third transform: after the door itself and its frame comes the flap.
			Build.obj("frame", door.transform, door.transform.position);
			Build.obj("flap", door.transform, door.transform.position).AddComponent<MeshRenderer>();

			// Each tree's treeControll holds its bend.
			for (int i = 1; i <= 3; i++) {
				GameObject oak = Build.obj("oak" + i, root, new Vector3(-8 + i, 4));
				oak.AddComponent<treeControll>().value = 0.2f * i;
				animated(Build.spriteObj("crown", oak.transform, oak.transform.position), "sway");
			}

			// The sheep picks its next idle by weight; the chimney smoke runs at a speed of its own.
			RandomNextAnimation graze = new RandomNextAnimation { probabilities = { 1, 3 } };
			animated(Build.spriteObj("sheep", root, new Vector3(-4, -4)), "graze", graze);
			StartRandomSetting puff = new StartRandomSetting { minSpeed = 0.8f, maxSpeed = 1.2f };
			animated(Build.spriteObj("smoke", root, new Vector3(-5, 4)), "puff", puff);
		}

		// house -> lamps -> light (aura, with the script) -> lamp
		static void lamp(SpriteRenderer house)
		{
			Transform lamps = Build.obj("lamps", house.transform).transform;
			SpriteRenderer aura = Build.spriteObj("light", lamps, house.transform.position);
			aura.gameObject.AddComponent<light>();
			Build.spriteObj("lamp", aura.transform, house.transform.position);
		}

		static GameObject animated(SpriteRenderer r, string state, params StateMachineBehaviour[] behaviours)
		{
			r.gameObject.AddComponent<Animator>().runtimeAnimatorController = controller(r.name, state, behaviours);
			return r.gameObject;
		}

		static RuntimeAnimatorController controller(string name, string state, params StateMachineBehaviour[] behaviours)
		{
			RuntimeAnimatorController c = new RuntimeAnimatorController { name = name, defaultState = state };
			c.behaviours.AddRange(behaviours);
			return c;
		}

		static void on(GameObject go, EventTriggerType type, UnityAction action)
		{
			EventTrigger trigger = go.GetComponent<EventTrigger>();
			if (trigger == null) {
				trigger = go.AddComponent<EventTrigger>();
			}
			EventTrigger.Entry e = new EventTrigger.Entry();
			e.eventID = type;
			e.callback.AddListener(data => action());
			trigger.triggers.Add(e);
		}
	}
}
