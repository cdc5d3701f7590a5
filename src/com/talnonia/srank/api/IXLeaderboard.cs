/*
 * Leaderboard contract built on callbacks: authenticate, fetch profiles by id, report a score and
 * query scores, while exposing localUser, localUserScore, scores and an is_loading flag;
 * IXUserProfile and IXScore describe the returned players and ranked entries.
 */
using System;
using UnityEngine;

namespace com.talnonia.srank.api
{
	public interface IXLeaderboard
	{
		IXUserProfile localUser {get;}
		IXScore localUserScore { get; }
		IXScore[] scores { get;}
		bool is_loading { get; }
		void authenticate(Action<bool> callback);
		void getUsers(string[] user_ids, Action<IXUserProfile[]> callback);
		void reportScore(long score,string name=null, Action<bool> callback = null);
		void getScores(bool onlySelf,int[] range = null, Action<IXScore[]> callback = null);
	}

	public interface IXUserProfile{
		string id { get; set; }
		string userName { get; set; }
		Texture2D image { get; set ;}
	}

	public interface IXScore{
		int rank {get;set;}
		string userID { get; set;}
		long score {get;set;}
	}
}
