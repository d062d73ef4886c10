// Stand-in for Unity's SpriteRenderer: the sprite and tint a 2D object draws.
namespace UnityEngine
{
	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}
}
