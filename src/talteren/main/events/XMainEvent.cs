/*
 * Main event keys; the welcome screen dispatches GAME_START, SHARE_TO_WX and SHOW_EVALUATE_PAGE
 * from this set.
 */
namespace talteren.main.events
{
	public enum XMainEvent
	{
		LOAD_SCENE,
		SCENE_LOADED,
        SCORE_CHANGE,
        GAME_START,
        GOTO_WELCOME,
        GAME_OVER,
        SHARE_TO_WX,
        SHOW_YM_SPOT_AD,
        NOTIFY,
        SHOW_EVALUATE_PAGE
	}
}
