/*
 * Lists six level music choices; RANDOM is first, so it is the default zero.
 */
namespace game
{
    public enum LEVEL_MUSIC_TYPE
	{
		RANDOM,
		PIRATES_LEVEL,
		FLYING_LEVEL,
		FOREST_LEVEL,
		TROLL_LEVEL,
		ROCK_AND_NIGHT_LEVEL,
	};
}
