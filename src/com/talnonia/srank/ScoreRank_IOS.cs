/*
 * Gives out one Leaderboard_IOS per rank id, created on first request and cached in _leaderboards
 * so later calls with that id return the same instance. A null or empty id returns null. The
 * constructor reads XDevice.device_id and takes XMain.self as root, so XMain must have run Awake
 * first.
 */
using System.Collections;
using UnityEngine;

namespace com.talnonia.srank{
	using XScore = com.talnonia.srank.vo.XScore_IOS;
	using XScoreRank = com.talnonia.srank.api.IXScoreRank;
	
	using XUserProfile = com.talnonia.srank.vo.XUserProfile_IOS;
	using XLeaderboard = com.talnonia.srank.api.IXLeaderboard;
	using XUserProfiles = com.talnonia.srank.api.IXUserProfile;
	using XScores = com.talnonia.srank.api.IXScore;
	public class ScoreRank_IOS:XScoreRank {

		private Hashtable _leaderboards;

		private string _device_id;
		private MonoBehaviour root;
		public ScoreRank_IOS(){
			_leaderboards = new Hashtable ();
			this._device_id = XDevice.device_id;
			Debug.Log("IOS设备id:"+XDevice.device_id);
			root = talteren.main.XMain.self;
		}
		public XLeaderboard leaderboard (string rank_id){
			if(rank_id != null && rank_id.Length>0){
				if(_leaderboards.ContainsKey(rank_id)){
					return _leaderboards[rank_id] as Leaderboard_IOS;
				}else{
					_leaderboards.Add(rank_id,new Leaderboard_IOS(rank_id));
					return _leaderboards[rank_id] as Leaderboard_IOS;
				}
			}else{
				return null;
			}
		}

	}
}
