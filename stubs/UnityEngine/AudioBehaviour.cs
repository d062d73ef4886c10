// Stand-in for Unity's AudioBehaviour: the base of audio components.
namespace UnityEngine
{
	public class AudioBehaviour : Behaviour
	{
	}
}
