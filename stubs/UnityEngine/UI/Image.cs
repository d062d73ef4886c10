// Stand-in for Unity's Image: a UI sprite and how much of it is filled (0..1).
namespace UnityEngine.UI
{
	public class Image : MaskableGraphic
	{
		public Sprite sprite;
		float fill = 1;

		public float fillAmount
		{
			get { return fill; }
			set { fill = value < 0 ? 0 : value > 1 ? 1 : value; }
		}
	}
}
