// Stand-in for Unity's Canvas: the root of a UI tree; its `enabled` switch shows or hides what it draws.
namespace UnityEngine
{
	public class Canvas : Behaviour
	{
	}
}
