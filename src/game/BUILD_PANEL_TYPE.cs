/*
 * Two build panel kinds, ground and water, numbered 0 and 1.
 */
namespace game
{
    public enum BUILD_PANEL_TYPE
    {
        BUILD_PANEL_GROUND = 0,
        BUILD_PANEL_WATER = 1
    }
}
