/*
 * Event keys for video status, play-info and legal-info updates.
 */
namespace talteren.main.events
{
	public enum YoumiEvent
	{
		VIDEO_STATUE_UPDATE,
		VIDEO_PLAY_INFO_UPDATE,
		VIDEO_LEGAL_INFO_UPDATE
	}
	
}
