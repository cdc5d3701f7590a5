/*
 * Drives the Android ad bridge. The constructor fetches the current Unity activity, initSpot and
 * showSpot call its Java methods on Android only, and canShow spaces ads by time.
 */
using System;
using System.Security.Cryptography;
using UnityEngine;
using talteren.main.interfaces;
using talteren.main.service.sdks;


public class YoumiAndroid: IYoumi
{
	/// <summary>
	/// Seconds since startup, taken at construction and at each showSpot call; canShow measures the
	/// ad interval from it.
	/// </summary>
	private float _time;

	private AndroidJavaClass _jc;
	private AndroidJavaObject _jo;
	
	public YoumiAndroid() {
		_time = Time.realtimeSinceStartup;
		_jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		_jo = _jc.GetStatic<AndroidJavaObject>("currentActivity");
	}

	public void initSpot(string app_id, string secretId) {
		if (Application.platform == RuntimePlatform.Android) {
			 _jo.Call("ad_init", app_id, secretId);
		}
	}

	public void showSpot() {
		_time = Time.realtimeSinceStartup;
		if (Application.platform == RuntimePlatform.Android) {
			_jo.Call("ad_showAD");
		}
	}

	public void hasVideo() {
		if (Application.platform == RuntimePlatform.Android) {
		}
	}

	public void showVideo() {
		if (Application.platform == RuntimePlatform.Android) {
		}
	}

	public bool canShow {
		get{
			DateTime now_day = DateTime.Today;
			DateTime first_day  = DateTime.Parse("2015-07-08");

			// On or before a fixed day no ad is allowed. After it, ads are allowed during the
			// first 60 seconds of the run or once GameConst.AD_SHOW_TIME_INTERVAL seconds have
			// passed since _time.
			if(now_day.CompareTo(first_day)<=0)
				return false;
			
			return Time.realtimeSinceStartup<60 || (Time.realtimeSinceStartup - _time) >=GameConst.AD_SHOW_TIME_INTERVAL;
		}
	}
}
