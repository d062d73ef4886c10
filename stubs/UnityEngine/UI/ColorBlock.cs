// Stand-in for Unity's ColorBlock: the tints of a Selectable in its normal, highlighted, pressed and disabled states.
namespace UnityEngine.UI
{
	public struct ColorBlock
	{
		public Color normalColor;
		public Color highlightedColor;
		public Color pressedColor;
		public Color disabledColor;

		public static ColorBlock defaultColorBlock
		{
			get {
				ColorBlock c;
				c.normalColor = new Color(1, 1, 1, 1);
				c.highlightedColor = new Color(245 / 255f, 245 / 255f, 245 / 255f, 1);
				c.pressedColor = new Color(200 / 255f, 200 / 255f, 200 / 255f, 1);
				c.disabledColor = new Color(200 / 255f, 200 / 255f, 200 / 255f, 128 / 255f);
				return c;
			}
		}
	}
}
