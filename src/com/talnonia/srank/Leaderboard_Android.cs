/*
 * Talks to the ranking server for one rank id and caches what it returns. Each public call builds
 * a Hashtable of string fields, callWebAndBack turns it into a WWWForm and starts getData as a
 * coroutine on the supplied MonoBehaviour, and getData hands the response text to a per-call
 * lambda. Each lambda decodes the text as JSON, compares ret with API_ReturnCodes.NORMAL and fills
 * XUserProfile or XScore objects through FillVo before invoking the caller's callback. Results of
 * authenticate and getScores are kept for the read-only properties.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SimpleJson;
using UnityEngine;
using UnityEngine.Events;

namespace com.talnonia.srank{
	using XScore = com.talnonia.srank.vo.XScore_Android;
	
	using XUserProfile = com.talnonia.srank.vo.XUserProfile_Android;
	using XLeaderboard = com.talnonia.srank.api.IXLeaderboard;
	using XUserProfiles = com.talnonia.srank.api.IXUserProfile;
	using XScores = com.talnonia.srank.api.IXScore;
		
	public class Leaderboard_Android : XLeaderboard{
		/// <summary>
		/// Set only when authenticate gets ret NORMAL; null until then.
		/// </summary>
		private XUserProfile _loaclUser;
		private XScore _localUserScore;
		/// <summary>
		/// Replaced by every successful getScores, whether or not onlySelf was set.
		/// </summary>
		private XScores[] _scores;
		/// <summary>
		/// One flag for all requests: getData sets it before waiting and clears it when its own
		/// response arrives.
		/// </summary>
		private Boolean _is_loading;

		private string _rank_id;
		/// <summary>
		/// Joined directly in front of an API_Keys path, so it must carry any trailing separator
		/// the server needs.
		/// </summary>
		private string _server_path;
		private string _device_id;
		/// <summary>
		/// Runs the request coroutines; Unity stops them if this object is destroyed or its
		/// GameObject is deactivated.
		/// </summary>
		private MonoBehaviour _root;

		public Leaderboard_Android(string rank_id,
		                           string server_path,
		                           string device_id,
		                           MonoBehaviour root){
			this._device_id = device_id;
			this._rank_id = rank_id;
			this._server_path = server_path;
			this._root = root;
		}
		public XUserProfiles localUser{get{return _loaclUser;}}
		public XScores localUserScore {get{return _localUserScore;}}
		public XScores[] scores {get{return _scores;}}
		public Boolean is_loading {get{ return _is_loading;}}

		/// <summary>
		/// Sends rid and uid; on ret NORMAL builds _loaclUser from the msg object, and reports
		/// false for a non-string result or a SerializationException while decoding.
		/// </summary>
		public void authenticate (System.Action<bool> callback) {
			Hashtable data = new Hashtable ();
			data.Add ("rid", _rank_id);
			data.Add ("uid", _device_id);
			callWebAndBack(API_Keys.AUTHENTICATE,data,(object call_back_data)=>{
				if(call_back_data is string){
					try{
						var respose_data = XJson.decode(call_back_data as String) as System.Collections.Generic.IDictionary<string,object>;
						if(respose_data.ContainsKey("ret")){
							int err_code = Convert.ToInt32(respose_data["ret"]);
							if(err_code == API_ReturnCodes.NORMAL){
								_loaclUser = new XUserProfile();
								FillVo.To_XUserProfile(respose_data["msg"] as System.Collections.Generic.IDictionary<string,object>,_loaclUser);
							}
							callback.Invoke(true);
						}
					}catch(System.Runtime.Serialization.SerializationException se){
						callback.Invoke(false);
					}
				}else{
					callback.Invoke(false);
				}
			});
		}

		// some time need friend's info and head image
		public void getUsers(String[] user_ids,System.Action<XUserProfiles[]> callback) {
			// Ids are joined with underscores into pids, e.g. {"a","b"} is sent as "a_b".
			Hashtable data = new Hashtable ();
			data.Add ("rid", _rank_id);
			data.Add ("pids", String.Join("_",user_ids));
			callWebAndBack(API_Keys.GET_USERINFO,data,(object call_back_data)=>{
				if(call_back_data is string){
					try{
						var respose_data = XJson.decode(call_back_data as String) as System.Collections.Generic.IDictionary<string,object>;
						Debug.Log(respose_data);
						if(respose_data.ContainsKey("ret") && respose_data.ContainsKey("ret")){
							int err_code = Convert.ToInt32(respose_data["ret"]);
							if(err_code == API_ReturnCodes.NORMAL){
								// Only JsonObject entries of msg become profiles; a missing or
								// non-array msg gives an empty array, not null.
								var tmp_scores = new System.Collections.ArrayList();
								if(respose_data.ContainsKey("msg")){
									var msg = respose_data["msg"] as JsonArray;
									if(msg != null){
										var tl = msg.Count;
										for(int i=0;i<tl;i++){
											if((msg[i] is JsonObject)){
												var t = new XUserProfile();
												FillVo.To_XUserProfile(msg[i] as System.Collections.Generic.IDictionary<string,object>,t);
												tmp_scores.Add(t);
											}
										}
									}
								}
								XUserProfiles[] _friends = (tmp_scores.ToArray(typeof(XUserProfiles)) as XUserProfiles[]);
								callback.Invoke(_friends);
							}else{
								// Null here means ret was not NORMAL, which callers must tell
								// apart from an empty array.
								callback.Invoke(null);
							}
						}
					
						foreach(KeyValuePair<string,object> d in respose_data){
							Debug.Log(d.Key+":"+d.Value);
						}
					}catch(System.Runtime.Serialization.SerializationException se){
						Debug.Log("json 格式错误:"+call_back_data);
						callback.Invoke(null);
					}
				}else{
					callback.Invoke(null);
				}
			});
		}
		
		// name是预留的---今后如果设置了设置昵称,默认就不需要传送了
		public void reportScore(Int64 score,
		                        String name = null,
		                        Action<Boolean> callback = null) {
			Hashtable data = new Hashtable ();
			data.Add ("rid", _rank_id);
			data.Add("uid",_device_id);
			// callWebAndBack casts every value to string, so the Int64 score is converted here.
			data.Add("score", score.ToString());
			if(name != null){
				data.Add ("name", name);
			}
			callWebAndBack(API_Keys.REPORT_SCORE,data,(object call_back_data)=>{
				if(call_back_data is string){
					try{
						var respose_data = XJson.decode(call_back_data as String) as System.Collections.Generic.IDictionary<string,object>;
						if(respose_data != null && respose_data.ContainsKey("ret") && respose_data.ContainsKey("ret")){
							int err_code = Convert.ToInt32(respose_data["ret"]);
							if(err_code == API_ReturnCodes.NORMAL){
								Debug.Log("分数上传成功!");
								if(callback != null){
									callback.Invoke(true);
								}
								// Returning skips the shared failure path below, so the callback
								// gets true once and never false as well.
								return;
							}else{
								Debug.Log("分数上传失败!");
							}
						}
					}catch(System.Runtime.Serialization.SerializationException se){
						Debug.Log("json 格式错误:"+call_back_data);
					}
				}
				// Reached on a non-string result, a decoding error, a missing ret or a non-NORMAL
				// ret.
				if(callback != null){
					callback.Invoke(false);
				}
			});
		}

		/// <summary>
		/// Requests a slice of the ranking; onlySelf is sent as "1" or "0", and range must have
		/// exactly two elements, so {0,9} is sent as "0_9" while anything else sends "0_-1".
		/// </summary>
		public void getScores(Boolean onlySelf,
		                      int[] range = null,
		                      System.Action<XScores[]> callback = null){
			Hashtable data = new Hashtable ();
			data.Add ("rid", _rank_id);
			data.Add("uid",_device_id);
			data.Add("only_self", ((onlySelf)?"1":"0"));
			if(range != null && range.Length==2){
				data.Add ("range", range[0].ToString ()+ "_" + range[1].ToString ());
			}else{
				data.Add ("range", "0_-1");
			}
			callWebAndBack(API_Keys.GET_SCORES,data,(object call_back_data)=>{
				if(call_back_data is string){
					try{
						var respose_data = XJson.decode(call_back_data as String) as System.Collections.Generic.IDictionary<string,object>;
						if(respose_data != null && respose_data.ContainsKey("ret") && respose_data.ContainsKey("ret")){
							int err_code = Convert.ToInt32(respose_data["ret"]);
							if(err_code == API_ReturnCodes.NORMAL){
								var tmp_scores = new System.Collections.ArrayList();
								if(respose_data.ContainsKey("msg") && respose_data["msg"] is JsonArray){
									var msg = respose_data["msg"] as JsonArray;
									var tl = msg.Count;
									for(int i=0;i<tl;i++){
										if((msg[i] is JsonObject)){
											var t = new XScore();
											FillVo.To_XScore(msg[i] as System.Collections.Generic.IDictionary<string,object>,t);
											t.rank++;//客户端从1开始计算,而服务端是从0开始计算
											tmp_scores.Add(t);
										}
									}
									// With onlySelf, the first parsed entry is taken as the local
									// user's score.
									if(onlySelf){
										if(tl > 0)this._localUserScore = tmp_scores[0] as XScore;
									}
								}
								// Also replaced by onlySelf requests, so scores then holds just
								// that response's entries.
								_scores = (tmp_scores.ToArray(typeof(XScores)) as XScores[]);
								if(callback != null){
									callback.Invoke(_scores);
								}
								return;
							}
						}
					}catch(System.Runtime.Serialization.SerializationException se){
						Debug.Log("json 格式错误:"+call_back_data);
					}
				}
				// Any failure reports null and leaves _scores and _localUserScore unchanged.
				if(callback != null){
					callback.Invoke(null);
				}
			});
		}

		/// <summary>
		/// Builds the full URL and a form from data; each key and value is cast to string, so a
		/// non-string value throws InvalidCastException before any request starts.
		/// </summary>
		private void callWebAndBack(String api_url,Hashtable data = null, Action<object> callback = null){
			string api_path = _server_path + api_url;
			WWWForm form = null;
			Debug.Log("[WWW]>>"+api_path);
			if(data != null){
				form = new WWWForm();
				foreach(DictionaryEntry kv in data){
					form.AddField((string)kv.Key,(string)kv.Value);
					Debug.Log("[WWW:Form]>>Key:"+kv.Key+":"+kv.Value);
				}
			}
			// Without data the body is null and WWW sends a GET; with a form it sends a POST.
			_root.StartCoroutine(this.getData(api_path,(form != null)?form.data:null,callback));
		}
		public IEnumerator getData(String url,byte[] data = null, Action<object> callback = null){
			WWW www = new WWW(url,data);
			this._is_loading = true;
			yield return www;
			Debug.Log("[WWW]<<<"+url+";result="+www.text);
			this._is_loading = false;
			if(callback != null){
				callback.Invoke(www.text);
			}
			www.Dispose();
		}
	}

}
