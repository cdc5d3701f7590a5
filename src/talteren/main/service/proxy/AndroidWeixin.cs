/*
 * Forwards share calls to Java methods on the current Unity activity, looked up once in the
 * constructor. initApi and hasInstalled return the Java boolean. Both send methods go through
 * weixin_sendAppMessage, with the scene enum passed as an int.
 */
using UnityEngine;
using System.Security.Cryptography;

namespace talteren.main.service.proxy
{
	public class AndroidWeixin:IWeixin 
	{
        private AndroidJavaClass _jc;
        private AndroidJavaObject _jo;

        public AndroidWeixin() {
            _jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            _jo = _jc.GetStatic<AndroidJavaObject>("currentActivity");
        }

        public bool initApi(string app_id) {
            return _jo.Call<bool>("weixin_init", app_id);
        }

        public bool hasInstalled() {
            return _jo.Call<bool>("weixin_isInstalled");
        }

        public void sendTextMessage(string content_txt, WxShareSceneEnum sceneType = WxShareSceneEnum.WXSceneSession)
        {
            // Sent with a fixed title and with null for the url and the last argument.
            _jo.Call("weixin_sendAppMessage", "《削面大师》", content_txt, (int)sceneType, null, null);
        }

        public void sendAppMessage(string title, string context, string url, WxShareSceneEnum sceneType = WxShareSceneEnum.WXSceneSession)
        {

            if (_jo != null)
            {
                Debug.Log("微信内容:title:" + title + ",context:" + context + ",url:" + url);
                // Unlike sendTextMessage, this skips the call when no activity was obtained.
                _jo.Call("weixin_sendAppMessage", title, context, (int)sceneType, url, "00");
            }
        }

    }
}
