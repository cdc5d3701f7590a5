/*
 * Shares text through the wx proxy when it exists and hasInstalled is true. The event data must be
 * a Hashtable; only type share_txt is handled, passing txt as both of the first two sendAppMessage
 * arguments with the timeline scene, and an empty string when txt is missing.
 */
using UnityEngine;
using System.Collections;
using strange.extensions.command.impl;
using talteren.main.service;

namespace talteren.main.controller{
	public class ShareToWeixinCommand : EventCommand{
		[Inject] public NativeCodeProxy nProxy{get;set;}
		public override void Execute ()
		{
			Debug.Log("ShareToWeixinCommand");
			Hashtable shareMsg = evt.data as Hashtable;
			if(nProxy.wx != null){
				if(nProxy.wx.hasInstalled() == false){//没有安装微信
					return;
				}
				Debug.Log("微信分享");
				string type = (shareMsg.Contains("type"))?(shareMsg["type"] as string):null;
				switch(type){
					case "share_txt":
						string txt = (shareMsg.ContainsKey("txt"))?(shareMsg["txt"] as string):string.Empty;
						nProxy.wx.sendAppMessage(txt,txt,"https://store.example/app/id000000000",WxShareSceneEnum.WXSceneTimeline);
						break;
				}

			}

		}
	}
}
