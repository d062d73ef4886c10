// Stand-in for Unity's PolygonCollider2D: the polygon through `points` (object space, moved by `offset`).
namespace UnityEngine
{
	public class PolygonCollider2D : Collider2D
	{
		public Vector2[] points = { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(0.5f, 0.5f), new Vector2(-0.5f, 0.5f) };

		internal override Vector2[] shape()
		{
			Vector2[] s = new Vector2[points.Length];
			for (int i = 0; i < s.Length; i++) {
				s[i] = points[i] + offset;
			}
			return s;
		}
	}
}
