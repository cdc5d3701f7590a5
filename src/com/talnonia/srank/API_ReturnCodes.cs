/*
 * Numeric ret values in server responses; Leaderboard_Android treats only NORMAL as success.
 */
namespace com.talnonia.srank{
	public class API_ReturnCodes
	{
		public const int NORMAL = 10;
		public const int ARGS_ERROR = -1001;
		public const int NICKNAME_ERROR = -1002;
		public const int SAVE_FAILED = -1003;
		public const int DATA_NOT_EXIST = -1004;
	}
}
