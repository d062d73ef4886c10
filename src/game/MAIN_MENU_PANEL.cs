/*
 * Lists sixteen main menu panels, numbered zero to fifteen in declaration order.
 */
using UnityEngine;

namespace game
{
    [SerializeField]
	public enum MAIN_MENU_PANEL
	{
		/// <summary>
		/// MAIN_PANEL is zero, which is the default value of any MAIN_MENU_PANEL variable that is
		/// never assigned.
		/// </summary>
		MAIN_PANEL,
		QUIT_PANEL,
		GAME_MODE_PANEL,
		SETTINGS_PANEL,
		AWARDS_PANEL,
		CREDITS_PANEL,
		NEW_PLAYER_PANEL,
		EXTRAS_PANEL,
		PUZZLE_PANEL,
		GUIDE_PANEL,
        DOWNLOAD_MUSIC_PANEL,
        DOWNLOAD_IMAGE_PANEL,
        MOVIE_PANEL,
        COLLECTION_CLOSE_PANEL,
        MORE_GAME_PANEL,
        IN_APP_PURCHASE_PANEL,
	};
}
