// Stand-in for Unity's TextMesh: world-space text and the font it is drawn with.
namespace UnityEngine
{
	public class TextMesh : Component
	{
		public string text = "";
		public Font font;
		public Color color = Color.white;
	}
}
