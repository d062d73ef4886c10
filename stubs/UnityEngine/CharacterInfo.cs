// Stand-in for Unity's CharacterInfo: one glyph of a font (code, advance, box and texture coordinates).
namespace UnityEngine
{
	public struct CharacterInfo
	{
		public int index;
		public int advance;
		public int minX;
		public int maxX;
		public int minY;
		public int maxY;
		public Vector2 uvBottomLeft;
		public Vector2 uvTopRight;
	}
}
