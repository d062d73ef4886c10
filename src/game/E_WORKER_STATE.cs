/*
 * Lists eight worker states, numbered implicitly from zero through seven in order.
 */
namespace game
{
    public enum E_WORKER_STATE
	{
		E_WAIT,
		E_MOVE_TO,
		E_WORK,
		E_WAIT_AFTER,
		E_MOVE_FROM,
		E_MOVE_BACK_PANIC,
		E_STOP,
		E_STOP_PANIC,
	};
}
