/*
 * On context start, initialises the wx and ym native proxies when present, then dispatches
 * GOTO_WELCOME to begin loading the welcome scene.
 */
using UnityEngine;
using strange.extensions.command.impl;
using talteren.main.service;
using talteren.main.events;

namespace talteren.main.controller{
	public class AppStarupCommand:EventCommand{
		[Inject] public NativeCodeProxy nProxy{get;set;}
		public override void Execute(){
			if(nProxy.wx!=null){
				nProxy.wx.initApi("YOUR_WECHAT_APP_ID");
			}
			if(nProxy.ym != null){
				nProxy.ym.initSpot("YOUR_YOUMI_APP_ID","YOUR_YOUMI_APP_SECRET");
			}
			dispatcher.Dispatch(XMainEvent.GOTO_WELCOME);
		}

	}
}
