/*
 * Holds the relative API paths that Leaderboard_Android appends to its server path for each
 * request.
 */
namespace com.talnonia.srank{
	public class API_Keys
	{
		public const string GET_SCORES="score/load_scores/null/null";
		public const string SET_NAME="user/set_name";
		public const string GET_USERINFO="user/load_users";
		public const string REPORT_SCORE="score/report/null/null/null";
		public const string AUTHENTICATE="user/authenticate/null/null";
	}
}
