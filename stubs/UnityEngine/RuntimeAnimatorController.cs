// Stand-in for Unity's RuntimeAnimatorController: the controller asset an Animator runs. It holds what the editor's
// controller would: the state entered when the Animator starts and the StateMachineBehaviours of its states.
using System.Collections.Generic;

namespace UnityEngine
{
	public class RuntimeAnimatorController : Object
	{
		public string defaultState;
		public List<StateMachineBehaviour> behaviours = new List<StateMachineBehaviour>();
	}
}
