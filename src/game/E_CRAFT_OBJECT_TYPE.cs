/*
 * Lists eighteen craft object kinds, numbered zero to seventeen in declaration order, followed by
 * E_LAST.
 */
namespace game
{
    public enum E_CRAFT_OBJECT_TYPE
    {
        E_CRAFT_DRESS,
        E_CRAFT_DECOR,
        E_CRAFT_SUPER_WIND,
        E_CRAFT_FURNITURE,
        E_CRAFT_SUPER_WAVE,
        E_CRAFT_SUPER_RAINBOW,
        E_CRAFT_SUPER_RAIN,
        E_CRAFT_SUPER_SUN,
        E_CRAFT_SUPER_MOON,
        E_CRAFT_LAMP,
        E_CRAFT_TOOLS,
        E_CRAFT_SPHERE,
        E_CRAFT_BALLOON,
        E_CRAFT_BATTERY,
        E_CRAFT_REDUCER,
        E_CRAFT_CANNONBALL,
        E_CRAFT_SUPER_RAIN_INF,
        E_CRAFT_SUPER_WIND_INF,
        /// <summary>
        /// E_LAST equals eighteen, the count of entries above it, and its value shifts if entries
        /// are added before it.
        /// </summary>
        E_LAST,
    };
}
