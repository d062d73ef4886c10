/*
 * Names the building kinds; values run 0 to 9 in declaration order.
 */
namespace game
{
    public enum E_BUILDING_TYPES
    {

        E_FARM = 0,
        E_MILL,
        E_LUMBERCAMP,
        E_MINE,
        E_SUN_TOWER,
        E_WIND_TOWER,
        E_SNOW_TOWER,
        E_LIGHTNING_TOWER,
        E_TOWER,
        E_JEWELLERY
    }
}
