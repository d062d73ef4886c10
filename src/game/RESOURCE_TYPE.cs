/*
 * Lists six resource kinds from zero; E_NONE_RESOURCE is last, with value five.
 */
namespace game
{
	public enum RESOURCE_TYPE
	{
		E_FOOD = 0,
		E_WOOD,
		E_GOLD,
		E_REPUTE,
		E_STONE,
		E_NONE_RESOURCE,
	};
}
