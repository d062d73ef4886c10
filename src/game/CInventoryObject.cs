/*
 * Plain record of an inventory entry: a name, a count and a need_show flag.
 */
namespace game
{
	public class CInventoryObject
	{
		public string name;
		public int count;
		public bool need_show;

		public CInventoryObject (string _name, int _count, bool _need_show)
		{
			name = _name;
			count = _count;
			need_show = _need_show;
		}
	}
}
