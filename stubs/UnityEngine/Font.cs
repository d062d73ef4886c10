// Stand-in for Unity's Font: a named font and its table of glyphs.
namespace UnityEngine
{
	public class Font : Object
	{
		static Font arial;

		public CharacterInfo[] characterInfo = new CharacterInfo[0];

		public Font()
		{
		}

		public Font(string name)
		{
			this.name = name;
		}

		// The built-in font that a new UI Text starts with, as Unity gives it.
		internal static Font builtin
		{
			get {
				if (arial == null) {
					arial = new Font("Arial");
				}
				return arial;
			}
		}
	}
}
