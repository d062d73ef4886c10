/*
 * Lists eight enemy kinds with explicit values zero through seven, so each number stays fixed.
 */
namespace game
{
    public enum E_ENEMY_TYPES
	{
		ENEMY_SPIRIT = 0,
		ENEMY_GOBLIN = 1,
		ENEMY_GOLEM = 2,
		ENEMY_MOUSE_STAY = 3,
		ENEMY_MOUSE_RUN = 4,
		ENEMY_FAIRY = 5,
		ENEMY_ICE_GOLEM = 6,
		ENEMY_BOSS = 7,
	};
}
