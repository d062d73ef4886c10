// Stand-in for Unity's Object: the base of engine objects; a destroyed one compares equal to null and is false as a bool.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		string name_ = "";
		internal bool destroyed;

		/// <summary>
		/// Unity throws a MissingReferenceException when the name of a destroyed object is read or
		/// set; here it is still returned or stored.
		/// </summary>
		public string name
		{
			get {
				Component c = this as Component;
				return c != null && c.go != null ? c.go.name : name_;
			}
			set {
				Component c = this as Component;
				if (c != null && c.go != null) {
					c.go.name = value;
				} else {
					name_ = value;
				}
			}
		}

		static bool dead(Object o)
		{
			return ReferenceEquals(o, null) || o.destroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			if (dead(a) || dead(b)) {
				return dead(a) && dead(b);
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object o)
		{
			return !dead(o);
		}

		public override bool Equals(object other)
		{
			return other is Object o ? this == o : other == null && dead(this);
		}

		public override int GetHashCode()
		{
			return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
		}

		public override string ToString()
		{
			return destroyed ? "null" : name + " (" + GetType().FullName + ")";
		}

		// Destroyed at the end of the frame (or at the start of the next one when called between frames).
		public static void Destroy(Object obj)
		{
			if (dead(obj)) {
				return;
			}
			if (obj is Transform) {
				Debug.LogError("Destroying the transform component is not allowed.");
				return;
			}
			// Unity's Destroy can also take a delay in seconds; here the object only goes when the
			// list of doomed objects is flushed.
			Lifecycle.destroyLater(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.go;
			if (go != null) {
				go.transform.root.gameObject.kept = true;
			}
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			T[] all = FindObjectsOfType<T>();
			return all.Length > 0 ? all[0] : null;
		}

		// Objects of the scene on active GameObjects; behaviours only when enabled.
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			List<T> found = new List<T>();
			if (typeof(T) == typeof(GameObject) || typeof(T) == typeof(Object)) {
				foreach (GameObject go in Lifecycle.objects) {
					if (!go.destroyed && go.activeInHierarchy && go is T t) {
						found.Add(t);
					}
				}
			}
			foreach (Component c in Lifecycle.components) {
				if (c is T t && !c.destroyed && c.go.activeInHierarchy && (!(c is Behaviour b) || b.enabled)) {
					found.Add(t);
				}
			}
			return found.ToArray();
		}

		public static Object Instantiate(Object original)
		{
			return Cloner.instantiate(original, null, null);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Cloner.instantiate(original, position, rotation);
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Cloner.instantiate(original, null, null);
		}
	}
}
