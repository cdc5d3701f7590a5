/*
 * Forwards share calls to native functions linked into the iOS player ("__Internal"), passing
 * strings unchanged and the scene enum as an int; initApi and hasInstalled return the native
 * result.
 */
using System.Runtime.InteropServices;

namespace talteren.main.service.proxy
{
	public class IosWeixin:IWeixin
	{

		[DllImport("__Internal")]
		private static extern bool WxApiInit(string app_id);

		[DllImport("__Internal")]
		private static extern bool isWXInstalled();

		[DllImport("__Internal")]
		private static extern void sendTextWXMessage(string content_txt, int sceneType);

		[DllImport("__Internal")]
		private static extern void sendAppWxMessage(string title,string context,string url, int sceneType);

		public IosWeixin(){

		}

		public bool initApi(string app_id)
		{
			return WxApiInit(app_id);
		}
		
		public bool hasInstalled()
		{
			return isWXInstalled();
		}

        /// <summary>
        /// The text message carries no title, unlike the Android form.
        /// </summary>
        public void sendTextMessage(string content_txt, WxShareSceneEnum sceneType = WxShareSceneEnum.WXSceneSession) {
            sendTextWXMessage(content_txt, (int)sceneType);
		}

        public void sendAppMessage(string title, string context, string url, WxShareSceneEnum sceneType = WxShareSceneEnum.WXSceneSession) {
            sendAppWxMessage(title, context, url, (int)sceneType);
		}

	}
}
