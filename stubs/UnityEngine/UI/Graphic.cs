// Stand-in for Unity's Graphic: a drawn UI element with a colour, placed by its RectTransform.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public abstract class Graphic : UIBehaviour
	{
		public virtual Color color { get; set; } = Color.white;

		// A Graphic requires a RectTransform, as in Unity: an object that has a plain Transform gets one.
		public RectTransform rectTransform
		{
			get {
				RectTransform rt = transform as RectTransform;
				return rt != null ? rt : gameObject.AddComponent<RectTransform>();
			}
		}
	}
}
