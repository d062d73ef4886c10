/*
 * Result of CProfileManager.checkProfile: whether any save of the named player exists.
 */
namespace game
{
	public enum PLAYER_CHECK
	{
		PLAYER_OK,
		PLAYER_NOT_FOUND,
	};
}
