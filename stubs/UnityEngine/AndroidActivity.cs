// Stand-in for the game's Android activity (com.unity3d.player.UnityPlayer's currentActivity): WeChat and ad SDK calls, printed.
using System;

namespace UnityEngine
{
    public class AndroidActivity
    {
        static void Log(string call, params object[] args)
        {
            Console.Out.WriteLine("[activity] " + call + "(" + string.Join(", ", args) + ")");
            Console.Out.Flush();
        }

        /// <summary>
        /// Each call here only prints its name and arguments, and weixin_init and
        /// weixin_isInstalled always return true.
        /// </summary>
        public bool weixin_init(string app_id) { Log("weixin_init", app_id); return true; }
        public bool weixin_isInstalled() { Log("weixin_isInstalled"); return true; }
        public void weixin_sendAppMessage(string title, string context, int scene, string url, string extra) { Log("weixin_sendAppMessage", title, context, scene, url, extra); }
        public void ad_init(string app_id, string secret) { Log("ad_init", app_id, secret); }
        public void ad_showAD() { Log("ad_showAD"); }
        public string getDeviceName() { Log("getDeviceName"); return Environment.MachineName; }
    }
}
