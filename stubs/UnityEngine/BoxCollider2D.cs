// Stand-in for Unity's BoxCollider2D: a box of `size` around `offset` in the object's space.
namespace UnityEngine
{
	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);

		internal override Vector2[] shape()
		{
			Vector2 h = size / 2;
			return new[] { offset - h, offset + new Vector2(h.x, -h.y), offset + h, offset + new Vector2(-h.x, h.y) };
		}
	}
}
