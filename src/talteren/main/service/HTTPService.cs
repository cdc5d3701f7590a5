/*
 * Runs GET and POST requests as coroutines on the XGameRoot component of the injected context
 * view, found on first use. On success it logs the response text and hands the finished WWW object
 * to the callback. An error is only logged, and the callback is never called.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;

using strange.extensions.command.impl;
using strange.extensions.context.api;

using talteren.main.model;
using talteren.game;

namespace talteren.main.service
{
	public class HTTPService
	{
		public HTTPService ()
		{
			
		}

		[Inject(ContextKeys.CONTEXT_VIEW)]
		public GameObject contextView{get;set;}

		private MonoBehaviour _root;

		/// <summary>
		/// Looked up once and cached; contextView must be injected before the first request.
		/// </summary>
		private MonoBehaviour root{
			get{
				if(_root == null){
					_root = contextView.GetComponent<XGameRoot>();
				}
				return _root;
			}
		}


		public void getData(string url,Callback callback){
			root.StartCoroutine (GET (url,callback));
		}

		public void postData(string url,Dictionary<string,string> data,Callback callback){
			root.StartCoroutine (POST (url, data, callback));
		}

		public delegate void Callback(object data);

		IEnumerator POST (string url,Dictionary<string,string> post,Callback callback) {
			WWWForm form = new WWWForm ();
			// Each dictionary entry becomes one form field.
			foreach (KeyValuePair<string,string> post_arg in post) {
				form.AddField(post_arg.Key,post_arg.Value);
			}
			WWW www = new WWW(url, form); 
			// Resumes once the request has finished.
			yield return www;
			if (www.error != null) {
				Debug.Log("post error is :" + www.error);
			}
			else 
			{  
				Debug.Log("post request ok : " + www.text);
				callback(www);
			}  
		}



		IEnumerator GET (string url,Callback callback) {
			WWW www = new WWW (url);
			yield return www;
			
			if (www.error != null){
				Debug.Log("get error is :" + www.error);
			}
			else 
			{  
				Debug.Log("get request ok : " + www.text);
				callback(www);
			}
		}


		private void result(object data){
			Debug.Log ("||>"+data);
		}



	}
}
