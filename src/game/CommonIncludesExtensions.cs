using UnityEngine;

namespace game
{
	/// <summary>
	/// Lets getChildGameObject be called on a GameObject, as CommonIncludes cannot hold extensions.
	/// </summary>
	public static class CommonIncludesExtensions
	{
		public static GameObject getChildGameObject(this GameObject fromGameObject, string withName)
		{
			return CommonIncludes.getChildGameObject(fromGameObject, withName);
		}
	}
}
