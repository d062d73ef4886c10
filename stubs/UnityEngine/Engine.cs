// Stand-in for Unity's player loop and input devices: the stand-in's own driver (Unity has no public equivalent), for
// the player and the tests: the registered scenes and prefabs, frames, and input as a user would give it.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

namespace UnityEngine
{
	public static class Engine
	{
		const float frameTime = 1 / 30f;
		public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
		public static readonly Dictionary<string, Func<GameObject>> Prefabs = new Dictionary<string, Func<GameObject>>();

		public static bool QuitRequested { get; internal set; }

		static bool inFrame, loading;
		static string nextScene;
		static AsyncOperation nextSceneOperation;
		static readonly List<AsyncOperation> sceneOperations = new List<AsyncOperation>();
		// The pointer: the object with a collider under it (mouse messages), the UI object under it (pointer calls),
		// what they were last frame, and what the buttons went down on.
		static GameObject mouseTarget, uiTarget, lastUi, mouseDownOn;
		static List<GameObject> lastMouse = new List<GameObject>();
		static bool dragging;
		static readonly GameObject[] uiDownOn = new GameObject[3];

		// One frame: Start, FixedUpdate (once per 0.02 s of scaled time), pointer and mouse messages, Update, coroutines,
		// Invoke, LateUpdate, OnGUI, engine work (animation, audio), end-of-frame coroutines, then destruction and a
		// requested scene load.
		public static void Frame(float dt = frameTime)
		{
			inFrame = true;
			try {
				Lifecycle.flushDestroyed();
				Time.advance(dt);
				foreach (AsyncOperation op in sceneOperations.ToArray()) {
					op.advance();
				}
				Component[] all = Lifecycle.components.ToArray();
				foreach (Component c in all) {
					if (c is MonoBehaviour && c.gotEnable && !c.gotStart) {
						c.gotStart = true;
						Lifecycle.send(c, "Start");
					}
				}
				for (int n = Time.fixedSteps(); n > 0; n--) {
					Time.inFixedStep = true;
					try {
						send(all, "FixedUpdate");
					} finally {
						Time.inFixedStep = false;
					}
				}
				pointer();
				send(all, "Update");
				Coroutine.resume(false);
				Lifecycle.runInvokes();
				send(all, "LateUpdate");
				send(all, "OnGUI");
				foreach (Component c in all) {
					if (c.gotEnable && !c.destroyed) {
						try {
							c.engineFrame();
						} catch (Exception e) {
							Debug.LogException(e);
						}
					}
				}
				Coroutine.resume(true);
				Input.endFrame();
				Lifecycle.flushDestroyed();
			} finally {
				inFrame = false;
			}
			loadRequested();
		}

		static void send(Component[] all, string message)
		{
			foreach (Component c in all) {
				if (c.gotEnable && c.gotStart && !c.destroyed) {
					Lifecycle.send(c, message);
				}
			}
		}

		public static void Run(float seconds)
		{
			for (int n = (int)Math.Ceiling(seconds / frameTime - 1e-3); n > 0; n--) {
				Frame();
			}
		}

		// Destroys every object (kept ones too) and forgets time, input, loaded assets, PlayerPrefs values, the scene
		// name, the log handlers and Quit. Scenes and Prefabs stay registered.
		public static void Reset()
		{
			Application.reset();
			inFrame = loading = false;
			nextScene = null;
			nextSceneOperation = null;
			sceneOperations.Clear();
			Lifecycle.reset();
			Coroutine.reset();
			Resources.reset();
			PlayerPrefs.reset();
			Time.reset();
			Input.reset();
			Cursor.reset();
			Random.reset();
			mouseTarget = uiTarget = lastUi = mouseDownOn = null;
			lastMouse.Clear();
			dragging = false;
			Array.Clear(uiDownOn);
			QuitRequested = false;
			Debug.reset();
		}

		// The scene's root objects, active or not, in the order they were made.
		public static GameObject[] Roots()
		{
			return Lifecycle.objects.Where(go => !go.destroyed && go.transform.parent_ == null).ToArray();
		}

		internal static void loadScene(string name)
		{
			if (!Scenes.ContainsKey(name)) {
				Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			nextScene = name;
			nextSceneOperation = null;
			loadRequested();
		}

		internal static AsyncOperation loadSceneAsync(string name)
		{
			if (!Scenes.ContainsKey(name)) {
				Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
				return null;
			}
			AsyncOperation op = new AsyncOperation { scene = name };
			sceneOperations.Add(op);
			return op;
		}

		internal static void activate(AsyncOperation op)
		{
			sceneOperations.Remove(op);
			nextScene = op.scene;
			nextSceneOperation = op;
		}

		// Between frames a requested scene loads at once; during a frame or another load, once that is over.
		static void loadRequested()
		{
			while (nextScene != null && !inFrame && !loading) {
				string name = nextScene;
				AsyncOperation op = nextSceneOperation;
				nextScene = null;
				nextSceneOperation = null;
				loading = true;
				try {
					Lifecycle.clearScene(true);
					Application.loadedLevelName = name;
					Lifecycle.build(Scenes[name]);
					int index = Scenes.Keys.ToList().IndexOf(name);
					foreach (Component c in Lifecycle.components.ToArray()) {
						if (c.gotAwake && !c.destroyed && c.go.activeInHierarchy) {
							Lifecycle.send(c, "OnLevelWasLoaded", index);
						}
					}
				} finally {
					loading = false;
				}
				if (op != null) {
					op.progress = 1;
					op.isDone = true;
				}
			}
		}

		public static void PointerOver(GameObject target)
		{
			point(target);
			Frame();
		}

		// Pointer over the target, then a frame with the button down and one with it up.
		public static void Click(GameObject target, int button = 0)
		{
			point(target);
			Frame();
			Input.press(KeyCode.Mouse0 + button);
			Frame();
			Input.release(KeyCode.Mouse0 + button);
			Frame();
		}

		// Presses the left button on `from`, moves the pointer to the world position `to` over five frames, releases.
		public static void Drag(GameObject from, Vector3 to)
		{
			point(from);
			Vector3 start = from.transform.position;
			Frame();
			Input.press(KeyCode.Mouse0);
			Frame();
			dragging = true;
			for (int i = 1; i <= 5; i++) {
				Input.mousePosition = screenPoint(Vector3.Lerp(start, to, i / 5f));
				Frame();
			}
			Input.release(KeyCode.Mouse0);
			Frame();
			dragging = false;
		}

		// A frame with the key down, then one with it up.
		public static void Key(KeyCode key)
		{
			Input.press(key);
			Frame();
			Input.release(key);
			Frame();
		}

		// Types into the field, each character through its onValidateInput; "\n" ends the edit. Then a frame.
		public static void Type(InputField field, string text)
		{
			try {
				field.typeText(text);
			} catch (Exception e) {
				Debug.LogException(e);
			}
			Frame();
		}

		static Vector3 screenPoint(Vector3 world)
		{
			Camera cam = Camera.main;
			Vector3 p = cam != null ? cam.WorldToScreenPoint(world) : world;
			return new Vector3(p.x, p.y, 0);
		}

		// Moves the pointer onto the target. UI calls go to the nearest object from the target up that has a pointer
		// target, when drawn; mouse messages to the target if it has a collider, else (outside UI) to the nearest
		// collider there.
		static void point(GameObject target)
		{
			if (target == null) {
				return;
			}
			Vector3 world = target.transform.position;
			Input.mousePosition = screenPoint(world);
			uiTarget = null;
			for (Transform t = target.transform; t != null && uiTarget == null; t = t.parent_) {
				if (t.go.GetComponent<IPointerTarget>() != null) {
					uiTarget = t.go;
				}
			}
			if (uiTarget != null && !drawn(target.transform, uiTarget.transform)) {
				uiTarget = null;
			}
			mouseTarget = hasCollider(target) ? target : uiTarget != null ? null : colliderAt(world, true) ?? colliderAt(world, false);
		}

		// Unity's raycasters hit a control only through something shown from the pointed object up to it (a Graphic or a
		// sprite), and under no disabled Canvas.
		static bool drawn(Transform target, Transform control)
		{
			for (Transform t = target; t != null; t = t.parent_) {
				if (t.go.components.Any(c => c is Canvas canvas && !canvas.enabled)) {
					return false;
				}
			}
			for (Transform t = target; t != control.parent_; t = t.parent_) {
				if (t.go.components.Any(c => c is Graphic g ? g.enabled : c is Renderer r && r.enabled)) {
					return true;
				}
			}
			return false;
		}

		static bool hasCollider(GameObject go)
		{
			return go.components.Any(c => (c is Collider || c is Collider2D) && Lifecycle.live(c));
		}

		// The 2D or the 3D collider nearest the camera at the point; the Ignore Raycast layer (2) is passed over.
		static GameObject colliderAt(Vector3 p, bool in2D)
		{
			GameObject best = null;
			float z = float.MaxValue;
			foreach (Component c in Lifecycle.components) {
				if (c.go.layer == 2 || !Lifecycle.live(c)) {
					continue;
				}
				bool hit = in2D ? c is Collider2D c2 && c2.OverlapPoint(p)
					: c is Collider c3 && c3.bounds.min.x <= p.x && p.x <= c3.bounds.max.x && c3.bounds.min.y <= p.y && p.y <= c3.bounds.max.y;
				if (hit && c.transform.position.z < z) {
					best = c.go;
					z = c.transform.position.z;
				}
			}
			return best;
		}

		// Mouse messages (OnMouseEnter/Over/Exit/Down/Drag/Up/UpAsButton, left button) and UI pointer calls for this frame.
		// While a drag moves the pointer, the 3D and the 2D collider under it are hovered, each on its own.
		static void pointer()
		{
			GameObject hover = mouseTarget != null && mouseTarget.activeInHierarchy && hasCollider(mouseTarget) ? mouseTarget : null;
			GameObject ui = uiTarget != null && uiTarget.activeInHierarchy ? uiTarget : null;
			List<GameObject> hovers = new List<GameObject>();
			if (dragging) {
				Vector3 world = Camera.main != null ? Camera.main.ScreenToWorldPoint(Input.mousePosition) : Input.mousePosition;
				hovers.Add(colliderAt(world, false));
				hovers.Add(colliderAt(world, true));
				hover = hovers.Contains(mouseDownOn) ? mouseDownOn : hovers[0] ?? hovers[1];
			} else {
				hovers.Add(hover);
			}
			hovers.RemoveAll(go => go == null);
			foreach (GameObject go in lastMouse.Except(hovers).ToArray()) {
				mouse(go, "OnMouseExit");
			}
			foreach (GameObject go in hovers.Except(lastMouse).ToArray()) {
				mouse(go, "OnMouseEnter");
			}
			lastMouse = hovers;
			if (ui != lastUi) {
				pointerCall(lastUi, t => t.pointerExit());
				pointerCall(ui, t => t.pointerEnter());
				lastUi = ui;
			}
			foreach (GameObject go in hovers) {
				mouse(go, "OnMouseOver");
			}
			for (int b = 0; b < 3; b++) {
				if (Input.GetMouseButtonDown(b)) {
					int button = b;
					uiDownOn[b] = ui;
					pointerCall(ui, t => t.pointerDown(button));
					if (b == 0) {
						mouseDownOn = hover;
						mouse(hover, "OnMouseDown");
					}
				}
			}
			if (Input.GetMouseButton(0) && !Input.GetMouseButtonDown(0)) {
				mouse(mouseDownOn, "OnMouseDrag");
			}
			for (int b = 0; b < 3; b++) {
				if (Input.GetMouseButtonUp(b)) {
					int button = b;
					GameObject down = uiDownOn[b];
					uiDownOn[b] = null;
					pointerCall(down, t => t.pointerUp(button));
					if (down != null && down == ui) {
						pointerCall(ui, t => t.pointerClick(button));
					}
					if (b == 0 && mouseDownOn != null) {
						GameObject was = mouseDownOn;
						mouseDownOn = null;
						mouse(was, "OnMouseUp");
						if (was == hover) {
							mouse(was, "OnMouseUpAsButton");
						}
					}
				}
			}
		}

		static void mouse(GameObject go, string message)
		{
			if (go != null && go.activeInHierarchy) {
				foreach (Component c in go.components.ToArray()) {
					Lifecycle.send(c, message);
				}
			}
		}

		static void pointerCall(GameObject go, Action<IPointerTarget> call)
		{
			if (go == null) {
				return;
			}
			foreach (Component c in go.components.ToArray()) {
				if (c is IPointerTarget t && Lifecycle.live(c)) {
					try {
						call(t);
					} catch (Exception e) {
						Debug.LogException(e);
					}
				}
			}
		}
	}
}
