using UnityEngine;

namespace game
{
	/// <summary>
	/// Level counts of the map: regular levels from 1, extra from 101, collection from 1001.
	/// </summary>
	public class CMapScene : MonoBehaviour
	{
		public int debug_levels_count;
		public int extra_levels_count;
		public int collections_levels_count;
	}
}
