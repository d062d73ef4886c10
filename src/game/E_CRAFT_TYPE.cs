/*
 * Lists four craft categories, from E_CRAFT_CRYSTAL at zero to E_CRAFT_WEATHER at three.
 */
namespace game
{
	public enum E_CRAFT_TYPE
	{
		E_CRAFT_CRYSTAL = 0,
		E_CRAFT_COLUMN,
		E_CRAFT_RAG,
		E_CRAFT_WEATHER,
	};
}
