// Stand-in for Unity's native object registry and message dispatch: which objects are in the scene, the script
// messages sent by reflection (Awake, OnEnable, OnDisable, OnDestroy...), deferred destruction and deferred waking.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Lifecycle
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		// Components of scene objects (Transforms aside), in the order they were added.
		internal static readonly List<Component> components = new List<Component>();
		internal static readonly List<(MonoBehaviour owner, MethodInfo method, float at)> invokes = new List<(MonoBehaviour, MethodInfo, float)>();
		static readonly List<Object> doomed = new List<Object>();
		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
		// While a scene builder runs, Awake/OnEnable wait; while a prefab builder runs, new objects are templates.
		static int deferring, templating;

		internal static void register(GameObject go)
		{
			if (templating > 0) {
				go.template = true;
			} else {
				objects.Add(go);
			}
		}

		internal static void adopt(Component c)
		{
			if (!c.go.template) {
				components.Add(c);
			}
		}

		internal static void added(Component c)
		{
			adopt(c);
			if (!c.go.template && deferring == 0) {
				wake(new List<Component> { c });
			}
		}

		internal static void refresh(GameObject go)
		{
			if (!go.template && !go.destroyed && deferring == 0) {
				wake(subtree(go));
			}
		}

		internal static void refresh(Behaviour b)
		{
			if (b.go != null && !b.go.template && !b.destroyed && deferring == 0) {
				wake(new List<Component> { b });
			}
		}

		// In turn for each component: Awake if it is now on an active object for the first time, then
		// OnEnable/OnDisable to match its state (as Unity does, one component's OnEnable before the next one's Awake).
		static void wake(List<Component> list)
		{
			foreach (Component c in list) {
				if (!c.gotAwake && !c.destroyed && c.go.activeInHierarchy) {
					c.gotAwake = true;
					send(c, "Awake");
				}
				update(c);
			}
		}

		static void update(Component c)
		{
			bool on = c.gotAwake && !c.destroyed && c.go.activeInHierarchy && (!(c is Behaviour b) || b.enabled);
			if (on == c.gotEnable) {
				return;
			}
			c.gotEnable = on;
			send(c, on ? "OnEnable" : "OnDisable");
			if (!on && c is MonoBehaviour mb && !c.go.activeInHierarchy) {
				Coroutine.stopAll(mb);
			}
		}

		static List<Component> subtree(GameObject go)
		{
			List<Component> list = new List<Component>();
			collect(go.transform, list);
			return list;
		}

		static void collect(Transform t, List<Component> list)
		{
			foreach (Component c in t.go.components) {
				if (!(c is Transform)) {
					list.Add(c);
				}
			}
			foreach (Transform child in t.children.ToArray()) {
				collect(child, list);
			}
		}

		// Runs a scene builder with Awake/OnEnable held back, then wakes every component in the order it was added.
		internal static void build(Action builder)
		{
			deferring++;
			try {
				builder();
			} catch (Exception e) {
				Debug.LogException(e);
			} finally {
				deferring--;
			}
			if (deferring == 0) {
				wake(new List<Component>(components));
			}
		}

		internal static GameObject buildTemplate(Func<GameObject> builder)
		{
			templating++;
			try {
				return builder();
			} catch (Exception e) {
				Debug.LogException(e);
				return null;
			} finally {
				templating--;
			}
		}

		// A component counts while it is on an active scene object and enabled (colliders too).
		internal static bool live(Component c)
		{
			return !c.destroyed && c.go.activeInHierarchy && !c.go.template && (!(c is Behaviour b) || b.enabled) && (!(c is Collider col) || col.enabled);
		}

		internal static MethodInfo method(Type type, string name, int argc = 0)
		{
			MethodInfo found;
			if (methods.TryGetValue((type, name, argc), out found)) {
				return found;
			}
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType) {
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (m.Name == name && !m.IsAbstract && !m.IsGenericMethodDefinition && m.GetParameters().Length == argc) {
						found = m;
						break;
					}
				}
			}
			methods[(type, name, argc)] = found;
			return found;
		}

		// Calls a script method; its exception is logged, as Unity does, and the caller goes on.
		internal static object call(object target, MethodInfo m, params object[] args)
		{
			try {
				return m.Invoke(target, args.Length == 0 ? null : args);
			} catch (TargetInvocationException e) {
				Debug.LogException(e.InnerException ?? e);
			} catch (Exception e) {
				Debug.LogException(e);
			}
			return null;
		}

		// Sends a message to a script if it has the method; a message written as a coroutine is gotStart as one.
		internal static void send(Component c, string message, params object[] args)
		{
			if (!(c is MonoBehaviour mb) || c.destroyed) {
				return;
			}
			MethodInfo m = method(c.GetType(), message, args.Length);
			if (m != null && call(c, m, args) is IEnumerator routine) {
				mb.StartCoroutine(routine);
			}
		}

		// Calls the methods whose Invoke time has come (unless their script is gone).
		internal static void runInvokes()
		{
			var due = invokes.FindAll(i => i.at <= Time.time);
			invokes.RemoveAll(i => i.at <= Time.time);
			foreach (var i in due) {
				if (!i.owner.destroyed) {
					call(i.owner, i.method);
				}
			}
		}

		internal static void destroyLater(Object o)
		{
			if (!doomed.Contains(o)) {
				doomed.Add(o);
			}
		}

		internal static void flushDestroyed()
		{
			while (doomed.Count > 0) {
				Object[] now = doomed.ToArray();
				doomed.Clear();
				foreach (Object o in now) {
					destroyNow(o);
				}
			}
			objects.RemoveAll(go => go.destroyed);
			components.RemoveAll(c => c.destroyed);
			invokes.RemoveAll(i => i.owner.destroyed);
		}

		// OnDisable then OnDestroy for the whole tree (or the one component), then it is gone.
		internal static void destroyNow(Object o)
		{
			if (o.destroyed) {
				return;
			}
			Component single = o as Component;
			GameObject go = o as GameObject;
			if (ReferenceEquals(single, null) && ReferenceEquals(go, null)) {
				o.destroyed = true;
				return;
			}
			List<Component> list = go != null ? subtree(go) : new List<Component> { single };
			foreach (Component c in list) {
				if (c.gotEnable) {
					c.gotEnable = false;
					send(c, "OnDisable");
				}
			}
			foreach (Component c in list) {
				if (c.gotAwake) {
					send(c, "OnDestroy");
				}
			}
			foreach (Component c in list) {
				c.destroyed = true;
				if (c is MonoBehaviour mb) {
					Coroutine.stopAll(mb);
				}
			}
			if (!ReferenceEquals(single, null)) {
				single.go.components.Remove(single);
				return;
			}
			markTree(go.transform);
			go.transform.parent_?.children.Remove(go.transform);
		}

		static void markTree(Transform t)
		{
			t.go.destroyed = true;
			t.destroyed = true;
			foreach (Transform child in t.children) {
				markTree(child);
			}
		}

		// Destroys the scene's root objects (all, or those not kept by DontDestroyOnLoad) at once.
		internal static void clearScene(bool keepKept)
		{
			flushDestroyed();
			foreach (GameObject go in objects.ToArray()) {
				if (!go.destroyed && go.transform.parent_ == null && !(keepKept && go.kept)) {
					destroyNow(go);
				}
			}
			flushDestroyed();
		}

		internal static void reset()
		{
			deferring = templating = 0;
			clearScene(false);
			objects.Clear();
			components.Clear();
			invokes.Clear();
			doomed.Clear();
		}
	}
}
