/*
 * Declares eight skill values numbered zero to seven, and SkillDelegate, a void callback type that
 * takes one string.
 */
namespace game
{
    public enum E_SKILL_TYPE
    {
        E_SKILL_FAST_SPEED,
        E_SKILL_FREEZE,
        E_SKILL_RANDOM_RES,
        E_SKILL_PLUS_WORKER,
        E_SKILL_MORE_RES_FOOD,
        E_SKILL_MORE_RES_WOOD,
        E_SKILL_MORE_RES_GOLD,
        E_SKILL_MORE_RES_STONE,

    };

    public delegate void SkillDelegate(string f_name);
}
