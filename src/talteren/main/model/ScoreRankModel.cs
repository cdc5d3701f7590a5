/*
 * Keeps the player's best score and the remote top-100 list. The constructor loads the saved best,
 * picks the iOS or Android rank backend and signs in. On success it reports the saved best and
 * calls getRankList, which loads scores, reconciles the player's own entry with the saved best and
 * fetches missing profiles. It then rebuilds the list in updateRankListInfo and dispatches
 * REMOTE_RANK_INFO_UPDATE_EVENT. Profiles stay cached across loads, while the score table is
 * rebuilt each time.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;


using com.talnonia.srank.api;
using com.talnonia.srank;
using talteren.main.model.vo;
using talteren.main.service;
using talteren.main.service.sdks;

namespace talteren.main.model
{
	public class ScoreRankModel
	{		

		/// <summary>
		/// Dispatched after every rebuild of the rank list; rankList can be read from then on.
		/// </summary>
		public const string REMOTE_RANK_INFO_UPDATE_EVENT = "remote_rank_info_update_event";

		/// <summary>
		/// Dispatched when a score load returns null.
		/// </summary>
		public const string IO_ERROR_REMOTE_RANK_INFO = "io_error_remote_rank_info";

		/// <summary>
		/// Dispatched when sign-in fails; no list is loaded after that.
		/// </summary>
		public const string IO_ERROR_REMOTE_ROLE_INFO = "io_error_remote_role_info";



		private ArrayList score_history;

		[Inject]
		public strange.extensions.dispatcher.eventdispatcher.api.IEventDispatcher dispatcher  {get; set;}

		/// <summary>
		/// 0 until sign-in answers, 1 after success, -1 after failure; getRankList does nothing
		/// unless it is 1.
		/// </summary>
		private int _net_work_status;

		private UserInfoVo _self;

		private UserInfoVo[] _rankList;

		private IXScoreRank _scoreRank;

		private IXLeaderboard _leaderboard;

		/// <summary>
		/// Profiles by user id, kept across loads so each player is looked up only once.
		/// </summary>
		private Dictionary<string,IXUserProfile> _gameCenter_rank_userInfos;

		/// <summary>
		/// Scores by user id, from the latest full load only.
		/// </summary>
		private Dictionary<string,IXScore> _gameCenter_rank_scores;


		public ScoreRankModel (){


			// A missing key reads as 0, so a fresh install starts with no best and reports nothing
			// at sign-in.
			int _local_score = PlayerPrefs.GetInt("b_score");
			_self = new UserInfoVo ();
			_self.score = _local_score;

			if (Application.platform == RuntimePlatform.IPhonePlayer) {
				_scoreRank = new ScoreRank_IOS();
			} else {
				_scoreRank = new ScoreRank_Android();
			}
			_leaderboard = _scoreRank.leaderboard("com.talnonia.xiaomian.best_score");
			score_history = new ArrayList ();
			// dispatcher is an injected property, so it has to be set by the time this callback
			// runs.
			_leaderboard.authenticate(
            (bool success)=>{
                if(success){
                    _net_work_status = 1;
                    if(_local_score>0){
                        //上报分数
                        ReportScore();
                    }

                    if(_leaderboard.localUser!=null){
                        _self.id = _leaderboard.localUser.id;
                        _self.name = _leaderboard.localUser.userName;
                    }

                    getRankList();
                }else{
                    _net_work_status = -1;
                    dispatcher.Dispatch(IO_ERROR_REMOTE_ROLE_INFO);
                }
            });
		}

		private void ReportScore(){
			_leaderboard.reportScore(_self.score,XDevice.device_name,
                                 (bool success)=>{
                if(success)
                    Debug.Log("Reported score successfully");
                else
                 Debug.Log("Failed to report score");
            });
		}

		public void getRankList(){
			if (_net_work_status != 1)
				return;
			//加载 新的数据
			int[] range = {0,100};
			// range {0,100} asks the platform for ranks 1 to 100.
			_leaderboard.getScores(false,range,callback:
			(IXScore[] scores)=>{
				if(scores!=null){
					if(_gameCenter_rank_scores==null)
						_gameCenter_rank_scores = new Dictionary<string,IXScore>();
					// Only the players of this load stay on the list.
					_gameCenter_rank_scores.Clear();
					if(_gameCenter_rank_userInfos == null)
						_gameCenter_rank_userInfos = new Dictionary<string,IXUserProfile>();
					//加载用户信息
					ArrayList not_load_ids = new ArrayList();
					foreach(IXScore s in scores){
						if(_gameCenter_rank_scores.ContainsKey(s.userID)){
							_gameCenter_rank_scores[s.userID] = s;
						}else{

							_gameCenter_rank_scores.Add(s.userID,s);
						}
						// Only ids with no cached profile are queued, so a repeat load fetches
						// just the newcomers.
						if(_gameCenter_rank_userInfos!=null && !_gameCenter_rank_userInfos.ContainsKey(s.userID)){
							not_load_ids.Add(s.userID);
						}
					}

					if(_scoreRank is ScoreRank_IOS){
						// If the platform holds no entry for the player, or a lower score than the
						// saved best, the best is reported again. Otherwise the platform's rank
						// and score replace the local ones.
						if(_leaderboard.localUserScore==null || _leaderboard.localUserScore.score < _self.score){
							ReportScore();
						}else{
							if(_self!=null){
								_self.rank = _leaderboard.localUserScore.rank;
								_self.score = _leaderboard.localUserScore.score;
							}
						}
					}else{
						Debug.Log ("本地用户的分数需要重新取");
						// The Android path needs a second, own-entry load before comparing. It
						// answers on its own callback, in no fixed order with the profile lookup
						// below.
						_leaderboard.getScores(true,null,
                                           (IXScore[] _self_score)=>{
												if(_self_score!=null && _self_score.Length>0){
													if(_leaderboard.localUserScore.score < _self.score){
														ReportScore();
													}else{
														if(_self!=null){
															_self.rank = _leaderboard.localUserScore.rank;
															_self.score = _leaderboard.localUserScore.score;
														}
													}
												}
											});
					}
					if(not_load_ids.Count>0){
						string[] userids = (string[])not_load_ids.ToArray(typeof(string));
						Debug.Log(""+not_load_ids.Count+"-_not_load_names-" + userids);
						_leaderboard.getUsers(userids,
                                         (IXUserProfile[] u_result)=>{
												// A null lookup result leaves the list unchanged and
												// dispatches no event.
												if(u_result!=null){
													foreach(IXUserProfile u in u_result){
														if(_gameCenter_rank_userInfos.ContainsKey(u.id)){
															_gameCenter_rank_userInfos[u.id] = u;
														}else{
															_gameCenter_rank_userInfos.Add(u.id,u);
														}
													}
													updateRankListInfo();
													dispatcher.Dispatch(REMOTE_RANK_INFO_UPDATE_EVENT);
												}
											});
					}else{
						updateRankListInfo();
						dispatcher.Dispatch(REMOTE_RANK_INFO_UPDATE_EVENT);
					}
					
				}else{
					dispatcher.Dispatch(IO_ERROR_REMOTE_RANK_INFO);
				}
            });
		}

		private void updateRankListInfo(){
			if(_gameCenter_rank_userInfos!=null && 
			   _gameCenter_rank_scores!=null){
				// Example: 3 loaded scores, 5 cached profiles and the player at rank 120 outside
				// the list give length 3, then 4. The player goes to index 3, the loaded entries
				// fill indexes 2 down to 0, and the rank sort puts 120 last.
				int length = Mathf.Min(_gameCenter_rank_userInfos.Count,_gameCenter_rank_scores.Count);
				
				// The player is added only with a known rank, a positive score, an id, and no
				// entry in this load.
				if(_self!=null && _self.rank > 0 && _self.score>0 && _self.id!=null && !_gameCenter_rank_scores.ContainsKey(_self.id)){
					length ++;
					_rankList = new UserInfoVo[length];
					_rankList.SetValue(_self,--length);
				}else{
					_rankList = new UserInfoVo[length];
				}
				foreach(KeyValuePair<string,IXScore> kv in _gameCenter_rank_scores){
					if(_gameCenter_rank_userInfos.ContainsKey(kv.Key)){
						UserInfoVo data = new UserInfoVo();
						data.id = _gameCenter_rank_userInfos[kv.Key].id;
						data.name = _gameCenter_rank_userInfos[kv.Key].userName;
						data.rank = _gameCenter_rank_scores[kv.Key].rank;
						data.score = _gameCenter_rank_scores[kv.Key].score;
						Debug.Log("用户名:"+data.name+",ID:"+data.id+",排名:"+data.rank+",分数:"+data.score);
						_rankList.SetValue(data,--length);
					}
				}
				
				
			}
			// Ascending by rank, so rank 1 comes first.
			Array.Sort (_rankList,new UserInfoRankComparer ());

		}


		public UserInfoVo[] rankList{
			get{
				// A shallow copy: callers may reorder the array but share the UserInfoVo objects
				// in it.
				return _rankList.Clone() as UserInfoVo[];
			}
		}


		public void addScore(int sorce){
			Debug.Log("本次分数:"+sorce+",本地分数:"+_self.score);
			// Only a higher score is saved to PlayerPrefs and reported.
			if(sorce>_self.score){
                _self.score = sorce;
				PlayerPrefs.SetInt("b_score", sorce);
				PlayerPrefs.Save();
				ReportScore();
			}
			score_history.Add(new int[]{Mathf.FloorToInt(Time.time),sorce});
		}



		public int bestScore{
			get{
				// The stored long is cast to int.
				return (int)this._self.score;
			}
		}

	}
}
