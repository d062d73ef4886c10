// Stand-in for Unity's BaseEventData: the data an EventTrigger passes to its callbacks.
namespace UnityEngine.EventSystems
{
	public class BaseEventData : AbstractEventData
	{
		internal BaseEventData()
		{
		}
	}
}
