/*
 * Lists seven upgrade kinds, numbered implicitly from zero through six in order.
 */
namespace game
{
    public enum E_UPGRADE_TYPE
	{
		E_MILL_UPGRADE,
		E_MINE_UPGRADE,
		E_LUMBERCAMP_UPGRADE,
		E_FARY_UPGRADE,
		E_ATELIER_UPGRADE,
		E_HOUSE_UPGRADE,
		E_STORAGE_UPGRADE,
	};
}
