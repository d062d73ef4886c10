// Stand-in for Unity's WaitForEndOfFrame: a coroutine resumes at the end of the frame, after everything else ran.
namespace UnityEngine
{
	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}
}
