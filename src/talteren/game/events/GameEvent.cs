/*
 * Enum keys naming game-play events, from a noodle shot to game over.
 */
namespace talteren.game.events
{
	public enum GameEvent{
		SHOOTE_NOODLE,
		NOODLE_WASTE,
		SHOW_BOSS_ANGRY,
		COOK_START_WORK,
		SET_MASK_VISIBLE,
		SHOW_TIP,
		BOWL_EMPTY,
		GAME_OVER
	}
}
