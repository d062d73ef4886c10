// Stand-in for Unity's EventTriggerType: the pointer events an EventTrigger entry can answer.
namespace UnityEngine.EventSystems
{
	public enum EventTriggerType
	{
		PointerEnter = 0,
		PointerExit = 1,
		PointerDown = 2,
		PointerUp = 3,
		PointerClick = 4
	}
}
