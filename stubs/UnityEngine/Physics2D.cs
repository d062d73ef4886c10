// Stand-in for Unity's Physics2D: line casts against the enabled 2D colliders of active objects.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Physics2D
	{
		// Every collider the segment meets, nearest first, each with the point where the segment enters it.
		public static RaycastHit2D[] LinecastAll(Vector2 start, Vector2 end)
		{
			List<RaycastHit2D> hits = new List<RaycastHit2D>();
			float length = (end - start).magnitude;
			foreach (Component c in Lifecycle.components) {
				if (c is Collider2D col && Lifecycle.live(c) && col.linecast(start, end, out float t)) {
					hits.Add(new RaycastHit2D { point = Vector2.Lerp(start, end, t), fraction = t, distance = t * length, collider = col });
				}
			}
			hits.Sort((a, b) => a.fraction.CompareTo(b.fraction));
			return hits.ToArray();
		}
	}
}
