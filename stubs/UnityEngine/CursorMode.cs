// Stand-in for Unity's CursorMode: how the cursor image is drawn.
namespace UnityEngine
{
	public enum CursorMode
	{
		Auto, ForceSoftware
	}
}
