// Stand-in for Unity's AnimatorStateInfo: the state an Animator is in and how far it has played.
namespace UnityEngine
{
	public struct AnimatorStateInfo
	{
		readonly string state;

		internal AnimatorStateInfo(string state, float normalizedTime, float length)
		{
			this.state = state;
			this.normalizedTime = normalizedTime;
			this.length = length;
		}

		// Whole loops played plus the fraction of the current one.
		public float normalizedTime { get; }
		public float length { get; }

		public bool IsName(string name)
		{
			return state != null && (name == state || name == "Base Layer." + state);
		}
	}
}
