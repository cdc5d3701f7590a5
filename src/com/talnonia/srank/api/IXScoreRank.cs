/*
 * Hands out an IXLeaderboard for a given string rank id.
 */
namespace com.talnonia.srank.api
{
	public interface IXScoreRank
	{
		IXLeaderboard leaderboard(string rank_id);
	}
}
