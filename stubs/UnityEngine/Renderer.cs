// Stand-in for Unity's Renderer: the visibility switch, sorting order and per-renderer material of a drawn object.
namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		public int sortingOrder;
		Material material_;

		// As in Unity, reading `material` gives this renderer its own copy the first time, so edits stay on it.
		public Material material
		{
			get {
				if (material_ == null) {
					material_ = new Material();
				} else if (material_.owner != this) {
					material_ = new Material(material_);
				}
				material_.owner = this;
				return material_;
			}
			set {
				material_ = value;
				if (value != null) {
					value.owner = this;
				}
			}
		}
	}
}
