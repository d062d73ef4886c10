// Stand-in for Unity's object cloning behind Instantiate: copies a GameObject tree with its components' fields;
// references into the tree point at the copies, serializable data is copied so clones share nothing mutable.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class Cloner
	{
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Dictionary<Type, bool> plainTypes = new Dictionary<Type, bool>();

		internal static Object instantiate(Object original, Vector3? position, Quaternion? rotation)
		{
			if (original == null) {
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject source = original as GameObject ?? (original as Component)?.go;
			if (source == null) {
				Object asset = (Object)RuntimeHelpers.GetUninitializedObject(original.GetType());
				map[original] = asset;
				copyFields(original, asset, typeof(object), map);
				asset.name = original.name + "(Clone)";
				return asset;
			}
			List<(Component from, Component to)> pairs = new List<(Component, Component)>();
			GameObject root = cloneTree(source.transform, null, map, pairs);
			root.name = source.name + "(Clone)";
			root.transform.position = position ?? source.transform.position;
			root.transform.rotation = rotation ?? source.transform.rotation;
			foreach ((Component from, Component to) in pairs) {
				copyFields(from, to, typeof(Component), map);
			}
			Lifecycle.refresh(root);
			return (Object)map[original];
		}

		static GameObject cloneTree(Transform from, Transform parent, Dictionary<object, object> map, List<(Component, Component)> pairs)
		{
			GameObject go = new GameObject(from.go.name) { tag = from.go.tag, layer = from.go.layer };
			go.activeSelf_ = from.go.activeSelf_;
			// Of a RectTransform only sizeDelta is carried over, unlike Unity, whose Instantiate
			// copies all of its layout values such as anchors, pivot and anchored position.
			if (from is RectTransform rt) {
				((RectTransform)go.AddComponent(typeof(RectTransform))).sizeDelta = rt.sizeDelta;
			}
			Transform t = go.transform;
			map[from.go] = go;
			map[from] = t;
			t.parent_ = parent;
			parent?.children.Add(t);
			t.localPosition = from.localPosition;
			t.localRotation = from.localRotation;
			t.localScale = from.localScale;
			foreach (Component c in from.go.components) {
				if (!(c is Transform)) {
					Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
					go.attach(copy);
					Lifecycle.adopt(copy);
					map[c] = copy;
					pairs.Add((c, copy));
				}
			}
			foreach (Transform child in from.children) {
				cloneTree(child, t, map, pairs);
			}
			return go;
		}

		// The fields declared below `stop` (for components: those of Behaviour and the script's own classes).
		static void copyFields(object from, object to, Type stop, Dictionary<object, object> map)
		{
			// Every instance field is copied, private and unserialized ones, dictionaries and
			// delegates included, unlike Unity, whose Instantiate copies only serialized fields
			// and leaves the rest at the values the new object starts with.
			for (Type t = from.GetType(); t != null && t != stop && t != typeof(object); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(Fields)) {
					f.SetValue(to, copy(f.GetValue(from), map));
				}
			}
		}

		static object copy(object v, Dictionary<object, object> map)
		{
			if (v == null || v is string) {
				return v;
			}
			Type t = v.GetType();
			if (t.IsValueType) {
				if (plain(t)) {
					return v;
				}
				object boxed = RuntimeHelpers.GetUninitializedObject(t);
				copyFields(v, boxed, typeof(object), map);
				return boxed;
			}
			if (map.TryGetValue(v, out object done)) {
				return done;
			}
			if (v is Object) {
				return v;
			}
			if (v is Delegate d) {
				return copyDelegate(d, map);
			}
			if (v is Array a && a.Rank == 1) {
				Array n = Array.CreateInstance(t.GetElementType(), a.Length);
				map[v] = n;
				for (int i = 0; i < a.Length; i++) {
					n.SetValue(copy(a.GetValue(i), map), i);
				}
				return n;
			}
			if (t.IsGenericType && (v is IList || v is IDictionary) && t.GetConstructor(Type.EmptyTypes) != null) {
				object n = Activator.CreateInstance(t);
				map[v] = n;
				if (v is IList list) {
					foreach (object item in list) {
						((IList)n).Add(copy(item, map));
					}
				} else {
					foreach (DictionaryEntry e in (IDictionary)v) {
						((IDictionary)n)[copy(e.Key, map)] = copy(e.Value, map);
					}
				}
				return n;
			}
			if (t.IsDefined(typeof(SerializableAttribute), false) || t.IsDefined(typeof(CompilerGeneratedAttribute), false)) {
				object n = RuntimeHelpers.GetUninitializedObject(t);
				map[v] = n;
				copyFields(v, n, typeof(object), map);
				return n;
			}
			return v;
		}

		// Each listener is bound again to the copy of its target (a component of the tree, or a lambda's closure).
		static Delegate copyDelegate(Delegate d, Dictionary<object, object> map)
		{
			Delegate result = null;
			foreach (Delegate part in d.GetInvocationList()) {
				object target = part.Target == null ? null : copy(part.Target, map);
				result = Delegate.Combine(result, target == part.Target ? part : Delegate.CreateDelegate(part.GetType(), target, part.Method));
			}
			map[d] = result;
			return result;
		}

		static bool plain(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t.IsPointer) {
				return true;
			}
			if (!t.IsValueType) {
				return false;
			}
			if (plainTypes.TryGetValue(t, out bool known)) {
				return known;
			}
			plainTypes[t] = true;
			foreach (FieldInfo f in t.GetFields(Fields)) {
				if (!plain(f.FieldType)) {
					plainTypes[t] = false;
					break;
				}
			}
			return plainTypes[t];
		}
	}
}
