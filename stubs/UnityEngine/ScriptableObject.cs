// Stand-in for Unity's ScriptableObject: a script's data object that lives outside the scene.
namespace UnityEngine
{
	public class ScriptableObject : Object
	{
	}
}
