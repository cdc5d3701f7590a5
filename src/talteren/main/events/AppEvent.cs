/*
 * App event keys; the welcome code dispatches VOICE_CONFIG_CHANGE at startup and on mute changes.
 */
namespace talteren.main.events
{
	public enum AppEvent
	{
		SERVER_MSGPACK_RECIVE,
        VOICE_CONFIG_CHANGE,
        NATIVE_API_NOTIFY
	}
}
