// Stand-in for Unity's Collider2D: a flat polygon in the object's space (a box or given points) that can be tested
// for a point and crossed by a line; its bounds are flat at the object's depth.
namespace UnityEngine
{
	public class Collider2D : Behaviour
	{
		public Vector2 offset;
		public bool isTrigger;

		// The outline in the object's local space, offset included.
		internal virtual Vector2[] shape()
		{
			return new Vector2[0];
		}

		public Bounds bounds
		{
			get {
				Vector3 p = transform.position;
				Vector2[] s = shape();
				if (s.Length == 0) {
					return new Bounds(p, Vector3.zero);
				}
				Vector3 lo = new Vector3(float.MaxValue, float.MaxValue, p.z), hi = new Vector3(float.MinValue, float.MinValue, p.z);
				foreach (Vector2 v in s) {
					Vector3 w = transform.TransformPoint(v);
					lo = new Vector3(Mathf.Min(lo.x, w.x), Mathf.Min(lo.y, w.y), p.z);
					hi = new Vector3(Mathf.Max(hi.x, w.x), Mathf.Max(hi.y, w.y), p.z);
				}
				Bounds b = new Bounds();
				b.SetMinMax(lo, hi);
				return b;
			}
		}

		Vector2 local(Vector2 world)
		{
			return transform.InverseTransformPoint(new Vector3(world.x, world.y, transform.position.z));
		}

		public bool OverlapPoint(Vector2 point)
		{
			return inside(local(point), shape());
		}

		static bool inside(Vector2 p, Vector2[] s)
		{
			bool odd = false;
			for (int i = 0, j = s.Length - 1; i < s.Length; j = i++) {
				if ((s[i].y > p.y) != (s[j].y > p.y) && p.x <= (s[j].x - s[i].x) * (p.y - s[i].y) / (s[j].y - s[i].y) + s[i].x) {
					odd = !odd;
				}
			}
			return odd;
		}

		// Where the segment from a to b (world) first meets the shape, as a fraction of its length; 0 when a is inside.
		internal bool linecast(Vector2 a, Vector2 b, out float fraction)
		{
			Vector2[] s = shape();
			Vector2 p = local(a), d = local(b) - p;
			fraction = inside(p, s) ? 0 : float.MaxValue;
			for (int i = 0, j = s.Length - 1; i < s.Length && fraction > 0; j = i++) {
				Vector2 e = s[i] - s[j], f = s[j] - p;
				float den = d.x * e.y - d.y * e.x;
				if (Mathf.Abs(den) < 1e-9f) {
					continue;
				}
				float t = (f.x * e.y - f.y * e.x) / den, u = (f.x * d.y - f.y * d.x) / den;
				if (t >= 0 && t <= 1 && u >= 0 && u <= 1 && t < fraction) {
					fraction = t;
				}
			}
			return fraction <= 1;
		}
	}
}
