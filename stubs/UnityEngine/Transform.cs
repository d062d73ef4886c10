// Stand-in for Unity's Transform: position, rotation and scale of an object relative to its parent, and its children.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform parent_;
		internal List<Transform> children = new List<Transform>();
		Vector3 localPosition_;
		Quaternion localRotation_ = Quaternion.identity;
		Vector3 localScale_ = Vector3.one;

		internal Transform()
		{
		}

		// Hands this transform's place in the tree and its local values to a RectTransform.
		internal void replaceBy(Transform t)
		{
			t.parent_ = parent_;
			t.children = children;
			t.localPosition_ = localPosition_;
			t.localRotation_ = localRotation_;
			t.localScale_ = localScale_;
			if (parent_ != null) {
				parent_.children[parent_.children.IndexOf(this)] = t;
			}
			foreach (Transform c in children) {
				c.parent_ = t;
			}
			children = new List<Transform>();
			parent_ = null;
		}

		public Vector3 localPosition
		{
			get { return localPosition_; }
			set { localPosition_ = value; }
		}

		public Quaternion localRotation
		{
			get { return localRotation_; }
			set { localRotation_ = value.normalizedOrIdentity(); }
		}

		public Vector3 localScale
		{
			get { return localScale_; }
			set { localScale_ = value; }
		}

		public Vector3 position
		{
			get { return parent_ == null ? localPosition_ : parent_.TransformPoint(localPosition_); }
			set { localPosition_ = parent_ == null ? value : parent_.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parent_ == null ? localRotation_ : parent_.rotation * localRotation_; }
			set { localRotation_ = parent_ == null ? value.normalizedOrIdentity() : Quaternion.Inverse(parent_.rotation) * value.normalizedOrIdentity(); }
		}

		public Vector3 lossyScale
		{
			get { return parent_ == null ? localScale_ : Vector3.Scale(parent_.lossyScale, localScale_); }
		}

		public Transform parent
		{
			get { return parent_; }
			set { SetParent(value, true); }
		}

		public Transform root
		{
			get { return parent_ == null ? this : parent_.root; }
		}

		public int childCount
		{
			get { return children.Count; }
		}

		public Transform GetChild(int index)
		{
			return children[index];
		}

		public void SetParent(Transform parent)
		{
			SetParent(parent, true);
		}

		public void SetParent(Transform p, bool worldPositionStays)
		{
			for (Transform t = p; t != null; t = t.parent_) {
				if (t == this) {
					Debug.LogError("Can't make " + name + " a child of itself or of its own child.");
					return;
				}
			}
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			parent_?.children.Remove(this);
			parent_ = p;
			p?.children.Add(this);
			if (worldPositionStays) {
				position = pos;
				rotation = rot;
				Vector3 ps = p == null ? Vector3.one : p.lossyScale;
				localScale_ = new Vector3(div(scale.x, ps.x), div(scale.y, ps.y), div(scale.z, ps.z));
			}
			Lifecycle.refresh(go);
		}

		static float div(float a, float b)
		{
			return b == 0 ? a : a / b;
		}

		public void SetAsFirstSibling()
		{
			if (parent_ != null) {
				parent_.children.Remove(this);
				parent_.children.Insert(0, this);
			}
		}

		// A direct child by name, or a path "a/b" below this transform; inactive children too.
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/')) {
				t = t.children.Find(c => c.go.name == part);
				if (t == null) {
					return null;
				}
			}
			return t;
		}

		public void Translate(Vector3 translation)
		{
			position += rotation * translation;
		}

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 v = localPosition_ + localRotation_ * Vector3.Scale(localScale_, p);
			return parent_ == null ? v : parent_.TransformPoint(v);
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 v = parent_ == null ? p : parent_.InverseTransformPoint(p);
			return unscale(Quaternion.Inverse(localRotation_) * (v - localPosition_));
		}

		public Vector3 InverseTransformVector(Vector3 v)
		{
			v = parent_ == null ? v : parent_.InverseTransformVector(v);
			return unscale(Quaternion.Inverse(localRotation_) * v);
		}

		Vector3 unscale(Vector3 v)
		{
			return new Vector3(div(v.x, localScale_.x), div(v.y, localScale_.y), div(v.z, localScale_.z));
		}

		public IEnumerator GetEnumerator()
		{
			return new List<Transform>(children).GetEnumerator();
		}
	}
}
