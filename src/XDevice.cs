/*
 * Exposes the device's unique id and a display name; on Android the name comes from the current
 * activity's getDeviceName, elsewhere from SystemInfo.
 */
using UnityEngine;

public class XDevice {

	public static string device_id{
		get{
			return SystemInfo.deviceUniqueIdentifier;
		}
	}

	public static string device_name{
		get{
			string name = "no_name_player";
			if(Application.platform == RuntimePlatform.Android){
				// If the Java call throws, the placeholder name is returned.
				try {
					AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			        if (up != null) {
			            AndroidJavaObject jo = up.GetStatic<AndroidJavaObject>("currentActivity");
			            if (jo != null) {
			                name = jo.Call<string>("getDeviceName");
			            }
			        }
				} catch (AndroidJavaException) {
				}
			}else{
				name = SystemInfo.deviceName;
			}
			return name;
		}
	}


}
