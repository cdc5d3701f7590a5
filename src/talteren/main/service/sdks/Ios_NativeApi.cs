/*
 * Shows native iOS screens through functions linked into the player. alert passes a NotifyVo's
 * title, message and button label, and showEvaluatePage opens the App Store page for the app id
 * fixed in code.
 */
using UnityEngine;
using System.Runtime.InteropServices;

using talteren.main.interfaces;
using talteren.main.model;
using talteren.main.model.vo;
using talteren.main.events;

namespace talteren.main.service.sdks {
    public class Ios_NativeApi: INativeApi {
        [DllImport("__Internal")]
        private static extern void _alert(string title, string message, string ok_btn_name);

		[DllImport("__Internal")]
		private static extern void _openAppStore(string app_id);

		public Ios_NativeApi(){
		}
	
        public void alert(NotifyVo vo) {
            _alert(vo.title, vo.message, vo.btn_label);
        }

		public void showEvaluatePage() {
			Debug.Log("弹出appstore评分!");
			_openAppStore("YOUR_APP_STORE_ID");
		}
    }	
}
