/*
 * Lists nine soldier states, numbered implicitly from zero through eight in declaration order.
 */
namespace game
{
    public enum E_SOLDIER_STATES
	{
		E_SOLDIER_STOP,
		E_SOLDIER_WALK_TO,
		E_SOLDIER_WALK_FROM,
		E_SOLDIER_MOVE_TO,
		E_SOLDIER_FAST_TO,
		E_SOLDIER_FIGHT,
		E_SOLDIER_WORK,
		E_SOLDIER_FAST_TO_HEAL,
		E_SOLDIER_HEAL,
    };
}
