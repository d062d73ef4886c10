// Stand-in for Unity's StateMachineBehaviour: a script on an animator state, told when the state is entered and each
// frame it runs.
namespace UnityEngine
{
	public abstract class StateMachineBehaviour : ScriptableObject
	{
		public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
		}

		public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
		}

		// Each Animator runs its own copy of the controller's behaviours, as Unity does.
		internal StateMachineBehaviour copy()
		{
			return (StateMachineBehaviour)MemberwiseClone();
		}
	}
}
