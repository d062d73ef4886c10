/*
 * Lists seven people kinds from zero; E_EMPTY is last, with value six.
 */
namespace game
{
    public enum E_PEOPLE_TYPE
    {
        E_WORKER = 0,
        E_HERO,
        E_WOMAN_HERO,
        E_JENNY_HERO,
        E_DEMON,
        E_DRAGON,
        E_EMPTY
    };

}
