/*
 * Lists nine hero states, numbered implicitly from zero through eight in declaration order.
 */
namespace game
{
    public enum E_HERO_STATE
	{
		E_HERO_WAIT,
		E_HERO_MOVE_TO_ENEMY,
		E_HERO_MOVE_TO_OBJECT,
		E_HERO_WORK,
		E_HERO_MOVE_FROM,
		E_HERO_FIGHT,
		E_HERO_WAIT_AFTER,
		E_HERO_PROBLEM_STOP,
		E_HERO_CANNON_FIRE,
	};
}
