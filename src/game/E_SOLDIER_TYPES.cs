/*
 * Lists six soldier kinds with explicit values, from SOLDIER_DEFAULT at zero to SOLDIER_SNOW at
 * five.
 */
namespace game
{
    public enum E_SOLDIER_TYPES
	{
		SOLDIER_DEFAULT 	= 0,
		SOLDIER_SUN 		= 1,
		SOLDIER_RAIN 		= 2,
		SOLDIER_WIND 		= 3,
		SOLDIER_LIGHTNING 	= 4,
		SOLDIER_SNOW 		= 5,
    };
}
