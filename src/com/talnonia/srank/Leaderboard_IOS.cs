/*
 * Wraps Unity's Social API around one leaderboard id. authenticate signs the local user in and
 * stores a profile. getUsers and getScores load profiles and scores asynchronously and copy them
 * into XUserProfile_IOS and XScore_IOS objects, and reportScore posts a score on the iPhone player
 * only. The latest loaded list and the local user's entry stay available through the scores and
 * localUserScore properties. localUser stays null until an authenticate succeeds.
 */
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;
using com.talnonia.srank.api;
using com.talnonia.srank.vo;
using Range = UnityEngine.SocialPlatforms.Range;
namespace com.talnonia.srank
{
    public class Leaderboard_IOS: IXLeaderboard
    {
        private IXUserProfile _loaclUser;
        /// <summary>
        /// Replaced by each successful score load that includes the local user's entry; otherwise
        /// the earlier value stays.
        /// </summary>
        private IXScore _localUserScore;
        private IXScore[] _scores;
        private bool _is_loading;
        private string _rank_id;
        private string _server_path;
        private string _device_id;
        private MonoBehaviour _root;
        private ILeaderboard leaderboard;

        /// <summary>
        /// Creates the platform leaderboard under this id; only getScores changes its range later.
        /// </summary>
        public Leaderboard_IOS(string rank_id)
        {
            leaderboard = Social.CreateLeaderboard ();
            leaderboard.id = rank_id;
        }

        public IXUserProfile localUser
        {
            get{
                return _loaclUser;
            }
        }

        public IXScore localUserScore{
            get{
                return _localUserScore;
            }
        }

        public IXScore[] scores{
            get{
                return _scores;
            }
        }

        public bool is_loading{
            get{
                return _is_loading;
            }
        }
        public void authenticate(Action<bool> callback)
        {
            // Asks Game Center to show its own banner when an achievement completes.
            GameCenterPlatform.ShowDefaultAchievementCompletionBanner (true);
            Debug.Log ("开始弹出GameCenter登录条");
            Social.localUser.Authenticate(
            (bool success)=>{
                    // The local profile is copied from Social.localUser only on success; a failure
                    // leaves any earlier localUser in place.
                    if(success){
                        _loaclUser = new XUserProfile_IOS();
                        _loaclUser.id = Social.localUser.id;
                        _loaclUser.userName = Social.localUser.userName;
                        callback(true);
                    }else{
                        callback(false);
                    }
                
            });
        }

        public void getUsers(string[] user_ids,Action<IXUserProfile[]> callback)
        {
            Social.LoadUsers (user_ids,
            (IUserProfile[] u_result)=>{
                IXUserProfile[] result = new IXUserProfile[u_result.Length];
                int i = 0;
                // Keeps the platform's order, with one entry for each returned profile.
                foreach(IUserProfile  u in u_result){
                    XUserProfile_IOS data = new XUserProfile_IOS();
                    data.id = u.id;
                    data.image = u.image;
                    data.userName = u.userName;
                    result[i] = data;
                    i++;
                }
                callback(result);
            });
        }

        public void reportScore(long score , string name = null, Action<bool> callback = null)
        {
            // Off the iPhone player nothing is sent and callback is never called.
            if (Application.platform == RuntimePlatform.IPhonePlayer) {
                // Reported to the same id the leaderboard was created with.
                Social.ReportScore (score,leaderboard.id,
                    (bool success)=>{
                    if(callback!=null)
                        callback(success);
                });
            }
        }

        /// <summary>
        /// onlySelf loads two entries starting at rank 1 and passes on only the local user's own
        /// entry, if the platform returned one. range is a zero-based {start, count} pair
        /// and the platform range starts at 1, so {0,100} loads ranks 1 to 100. If range is null or
        /// not two items long, the previous range is kept.
        /// </summary>
        public void getScores(bool onlySelf , int[] range =null, Action<IXScore[]> callback = null)
        {
            if(onlySelf){
                leaderboard.range = new Range(1,2);
            }else if(range!=null && range.Length==2){
                leaderboard.range = new Range(range[0]+1,range[1]);
            }
            leaderboard.LoadScores (
            (bool result)=>{
                if(result){
                    if(leaderboard.localUserScore!=null){
                        XScore_IOS local_score = new XScore_IOS();
                        local_score.rank = leaderboard.localUserScore.rank;
                        local_score.score = leaderboard.localUserScore.value;
                        local_score.userID = leaderboard.localUserScore.userID;
                        _localUserScore = local_score;
                    }
                    IScore[] loaded = leaderboard.scores;
                    if(onlySelf){
                        loaded = leaderboard.localUserScore!=null ? new IScore[]{leaderboard.localUserScore} : new IScore[0];
                    }
                    IXScore[] socers = new IXScore[loaded.Length];
                    int i = 0;
                    foreach(IScore s in loaded){
                        XScore_IOS data = new XScore_IOS();
                        data.rank = s.rank;
                        data.score = s.value;
                        data.userID = s.userID;
                        socers[i] = data;
                        i++;
                    }
                    // Every successful load replaces _scores, onlySelf loads included, so after an
                    // own-entry load it holds at most one item.
                    _scores = socers;
                    if(callback!=null)
                        callback(socers);
                }else{
                    // On a failed load the callback gets null, and neither _scores nor
                    // _localUserScore changes.
                    if(callback!=null)
                        callback(null);
                }
                });
        }

    }
}
