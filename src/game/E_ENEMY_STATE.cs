/*
 * Lists eight enemy states, numbered implicitly from zero to seven in declaration order.
 */
namespace game
{
    public enum E_ENEMY_STATE
	{
		E_MOVE_TO_OBJECT,
		E_MOVE_FROM_OBJECT,
		E_STOP_ROAD,
		E_ATTACK_OBJECT,
		E_FIGHTING,
		E_DEATH,
		E_BOSS_PAUSE,
		E_STAY,
	};
}
