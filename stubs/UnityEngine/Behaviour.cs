// Stand-in for Unity's Behaviour: a component that can be enabled; toggling it sends OnEnable/OnDisable.
namespace UnityEngine
{
	public class Behaviour : Component
	{
		bool enabled_ = true;

		public bool enabled
		{
			get { return enabled_; }
			set {
				if (enabled_ != value) {
					enabled_ = value;
					Lifecycle.refresh(this);
				}
			}
		}
	}
}
