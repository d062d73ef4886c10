/*
 * Lists twenty-six weather states, numbered implicitly from zero to twenty-five in declaration
 * order.
 */
namespace game
{
    public enum E_WEATHER_STATES
	{
		E_EMPTY_CLOUD,
		E_RAIN_CLOUD,
		E_LIGHTNING_CLOUD,
		E_SUN,
		E_WIND,
		E_SNOW,
		E_RAINBOW,
		E_SUPER_LIGHTNING,
		E_SUPER_WIND,
		E_WAVE,
		E_NULL_WEATHER,
		E_ANY_WEATHER,
		E_MOON,
		E_GOLD_WIND,
		E_GOLD_WAVE,
		E_GOLD_SUN,
		E_GOLD_RAIN,
		E_GOLD_RAINBOW,
		E_GOLD_MOON,
		/// <summary>
		/// Entries from E_CANNON onward take the values nineteen through twenty-five.
		/// </summary>
		E_CANNON,
		E_REDUCER,
		E_OFF_CANNON,
		E_DUMMY,
		E_BIG_REDUCER,
		E_LANDINGPAD,
		E_ROCKET,
	};
}
