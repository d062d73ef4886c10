// Stand-in for Unity's Bounds: an axis-aligned box by centre and extents.
namespace UnityEngine
{
	public struct Bounds
	{
		Vector3 center_, extents_;

		public Bounds(Vector3 center, Vector3 size)
		{
			center_ = center;
			extents_ = size / 2;
		}

		public Vector3 center { get { return center_; } set { center_ = value; } }
		public Vector3 extents { get { return extents_; } set { extents_ = value; } }
		public Vector3 size { get { return extents_ * 2; } set { extents_ = value / 2; } }
		public Vector3 min { get { return center_ - extents_; } }
		public Vector3 max { get { return center_ + extents_; } }

		public void SetMinMax(Vector3 min, Vector3 max)
		{
			extents_ = (max - min) / 2;
			center_ = min + extents_;
		}

		public bool Contains(Vector3 p)
		{
			Vector3 lo = min, hi = max;
			return p.x >= lo.x && p.x <= hi.x && p.y >= lo.y && p.y <= hi.y && p.z >= lo.z && p.z <= hi.z;
		}

		public bool Intersects(Bounds b)
		{
			Vector3 lo = min, hi = max, blo = b.min, bhi = b.max;
			return lo.x <= bhi.x && hi.x >= blo.x && lo.y <= bhi.y && hi.y >= blo.y && lo.z <= bhi.z && hi.z >= blo.z;
		}

		public override string ToString()
		{
			return "Center: " + center_ + ", Extents: " + extents_;
		}
	}
}
