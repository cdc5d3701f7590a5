/*
 * Forwards each call to a natively linked function only on the iPhone player, and elsewhere the
 * calls do nothing. _time marks the last spot request, or construction, and drives the rate limit
 * in canShow.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;
using talteren.main.interfaces;

namespace talteren.main.service.sdks
{
public class YoumiIos:IYoumi
{
	[DllImport("__Internal")]
	private static extern void _initSpot (string app_id,string secretId);
	[DllImport("__Internal")]
	private static extern void _showSpot();
	[DllImport("__Internal")]
	private static extern void _hasVideo();
	[DllImport("__Internal")]
	private static extern void _showVideo();

	private float _time;
	public YoumiIos(){
		_time = Time.realtimeSinceStartup;
	}
	public void initSpot (string app_id, string secretId)
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer){
			_initSpot(app_id,secretId);
		}
	}
	public void showSpot ()
	{
		// The timestamp resets even when the native call is skipped.
		_time = Time.realtimeSinceStartup;
		if(Application.platform == RuntimePlatform.IPhonePlayer){
			_showSpot();
		}
		    
	}
	public void hasVideo ()
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer){
			_hasVideo();
		}
	}
	public void showVideo ()
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer){
			_showVideo();
		}
	}	
	
	public bool canShow {
		get {
			DateTime now = DateTime.Today;
			// Nothing may show until the current day is past this fixed date.
			DateTime target = DateTime.Parse("2015-08-20");
			if (now.CompareTo (target) <= 0)
				return false;

			// Once past that date, the first 60 s of runtime always allow a spot; after that,
			// AD_SHOW_TIME_INTERVAL seconds must have passed since the last showSpot.
			return Time.realtimeSinceStartup < 60 || Time.realtimeSinceStartup - _time >= GameConst.AD_SHOW_TIME_INTERVAL;
		}
	}

 	
    
}
}
