// Stand-in for Unity's Text: a UI label's string and font (Arial unless set, as Unity gives a new Text).
namespace UnityEngine.UI
{
	public class Text : MaskableGraphic
	{
		string text_ = "";
		public Font font = Font.builtin;

		public virtual string text
		{
			get { return text_; }
			set { text_ = value ?? ""; }
		}
	}
}
