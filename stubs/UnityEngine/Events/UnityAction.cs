// Stand-in for Unity's UnityAction: a callback with no argument.
namespace UnityEngine.Events
{
	public delegate void UnityAction();
}
