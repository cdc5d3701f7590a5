/*
 * Hands out one Leaderboard_Android per rank id. It creates the leaderboard on the first request
 * with the server path, this device's id and the main MonoBehaviour, then returns the cached one.
 * Null or empty ids get null.
 */
using System.Security.Cryptography;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

using talteren.main.events;

using com.talnonia.srank.api;
using com.talnonia.srank.vo;

namespace com.talnonia.srank
{
	public class ScoreRank_Android: IXScoreRank
	{
		private Hashtable _leaderboards;
		private string _device_id;
		private MonoBehaviour root;
		public ScoreRank_Android ()
		{
			_leaderboards = new Hashtable ();
			_device_id = XDevice.device_id;
			Debug.Log (XDevice.device_id);
			root = talteren.main.XMain.self;
		}

		public IXLeaderboard leaderboard(string rank_id){
			if(rank_id!=null && rank_id.Length>0)
			{
				if(_leaderboards.ContainsKey(rank_id))
					return _leaderboards[rank_id] as Leaderboard_Android;
				// The device id and root are read once in the constructor and shared by every
				// leaderboard created here.
				_leaderboards.Add(rank_id,new Leaderboard_Android(rank_id,
				                                    SystemConst.ScoreRankServerPath,_device_id,
				                                    root)
				                  );
				return _leaderboards[rank_id] as Leaderboard_Android;
			}
			return null;
		}
		
	}
}
