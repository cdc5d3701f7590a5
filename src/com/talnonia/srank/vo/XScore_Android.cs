/*
 * Settable holder for one ranking entry: rank, user id and score. getScores fills it through
 * FillVo and then adds one to rank; ToString serves logging.
 */
using System;
using SimpleJson;

namespace com.talnonia.srank.vo{
	using XScore = com.talnonia.srank.api.IXScore;
	public class XScore_Android:XScore{
		private int _rank;
		private String _userID;
		private Int64 _score;
		public int rank {
			get{return _rank;}
			set{_rank = value;}
		}
		public String userID{
			get{return _userID;}
			set{	_userID = value;}
		}
		public Int64 score{
			get{return _score;}
			set{_score = value;}
		}
		public override string ToString ()
		{
			return string.Format ("[XScore_Android: rank={0}, userID={1}, score={2}]", rank, userID, score);
		}

	}
}
