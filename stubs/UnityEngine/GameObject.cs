// Stand-in for Unity's GameObject: a named node of the scene holding a Transform and other components.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal Transform transform_;
		internal bool activeSelf_ = true;
		// template: a prefab built for Resources.Load (not in the scene, gets no messages); kept: DontDestroyOnLoad.
		internal bool template, kept;
		/// <summary>
		/// Any string is accepted here; Unity throws a UnityException when the tag is set to one
		/// that is not defined in its tag list.
		/// </summary>
		public string tag = "Untagged";
		/// <summary>
		/// Any int is kept here; Unity logs an error and leaves the layer unchanged for a value
		/// outside 0 to 31.
		/// </summary>
		public int layer;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			this.name = name;
			attach(new Transform());
			Lifecycle.register(this);
		}

		public Transform transform
		{
			get { return transform_; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public bool activeSelf
		{
			get { return activeSelf_; }
		}

		public bool activeInHierarchy
		{
			get {
				for (Transform t = transform_; t != null; t = t.parent_) {
					if (!t.go.activeSelf_) {
						return false;
					}
				}
				return true;
			}
		}

		public void SetActive(bool value)
		{
			if (activeSelf_ != value) {
				activeSelf_ = value;
				Lifecycle.refresh(this);
			}
		}

		internal void attach(Component c)
		{
			c.go = this;
			if (c is Transform t) {
				transform_ = t;
			}
			components.Add(c);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		// A RectTransform replaces the plain Transform in place, keeping parent, children and position.
		internal Component AddComponent(Type type)
		{
			if (type == typeof(RectTransform)) {
				if (transform_ is RectTransform r) {
					return r;
				}
				RectTransform rt = new RectTransform();
				transform_.replaceBy(rt);
				components[components.IndexOf(transform_)] = rt;
				rt.go = this;
				transform_ = rt;
				return rt;
			}
			Component c = (Component)Activator.CreateInstance(type, true);
			attach(c);
			Lifecycle.added(c);
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components) {
				if (c is T t) {
					return t;
				}
			}
			return default(T);
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components) {
				if (type.IsInstanceOfType(c)) {
					return c;
				}
			}
			return null;
		}

		// Depth first, this object first; objects inactive in the hierarchy only with includeInactive.
		void collect<T>(Transform t, List<T> found, bool includeInactive, bool first)
		{
			if (!includeInactive && !t.go.activeInHierarchy) {
				return;
			}
			foreach (Component c in t.go.components) {
				if (c is T x) {
					found.Add(x);
					if (first) {
						return;
					}
				}
			}
			foreach (Transform child in t.children) {
				if (first && found.Count > 0) {
					return;
				}
				collect(child, found, includeInactive, first);
			}
		}

		public T GetComponentInChildren<T>()
		{
			List<T> found = new List<T>();
			collect(transform_, found, false, true);
			return found.Count > 0 ? found[0] : default(T);
		}

		public T GetComponentInParent<T>()
		{
			for (Transform t = transform_; t != null; t = t.parent_) {
				if (t.go.activeInHierarchy) {
					T c = t.go.GetComponent<T>();
					if (c != null) {
						return c;
					}
				}
			}
			return default(T);
		}

		public T[] GetComponentsInChildren<T>()
		{
			return GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> found = new List<T>();
			collect(transform_, found, includeInactive, false);
			return found.ToArray();
		}

		public Component[] GetComponentsInChildren(Type type)
		{
			List<Component> found = new List<Component>();
			collect(transform_, found, false, false);
			return found.FindAll(type.IsInstanceOfType).ToArray();
		}

		// By name anywhere, or by path "a/b/c" (a leading '/' ties the first name to a root); active objects only.
		public static GameObject Find(string name)
		{
			bool rooted = name.StartsWith("/");
			string[] parts = name.Trim('/').Split('/');
			foreach (GameObject go in Lifecycle.objects) {
				if (go.destroyed || go.name != parts[parts.Length - 1] || !go.activeInHierarchy) {
					continue;
				}
				Transform t = go.transform_;
				int i = parts.Length - 1;
				while (i > 0 && t.parent_ != null && t.parent_.go.name == parts[i - 1]) {
					t = t.parent_;
					i--;
				}
				if (i == 0 && (!rooted || t.parent_ == null)) {
					return go;
				}
			}
			return null;
		}
	}
}
