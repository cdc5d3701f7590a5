/*
 * Connects UIView to the shared service. Init and the listener come first, then the toggle is set
 * from the mute flag. Button names from the view then choose between showing the rank panel,
 * requesting a share and saving the mute setting.
 */
using System.Collections;
using talteren.welcome.view;
using UnityEngine;
using strange.extensions.mediation.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using talteren.main.events;
using talteren.main.service;
using strange.extensions.mediation.api;
using talteren.game.model;

namespace talteren.welcome.view.mediator
{
	public class UIMediator:EventMediator
	{
		[Inject]
		public UIView view{get;set;}
		[Inject]
		public ShareObjectService soService{get;set;}
        
        

		public override void OnRegister ()
		{
            Debug.Log("UIMediator->OnRegister");
			view.init ();
			view.dispatcher.AddListener (UIView.BTN_CLICK_EVENT, onBtnClicked);
			// Setting the toggle to a new value fires its listener, so this may dispatch
			// VOICE_CONFIG_CHANGE with mute unchanged.
			view.voiceButtonOn = !soService.mute;
		}
		private void onBtnClicked(IEvent evt){
			string btn_name = evt.data as string;
			switch(btn_name){
                case "paihang":
				view.showRankUI();
				break;
                case "fenxiang":
				// Share request payload: type share_txt plus the text to send.
				Hashtable data = new Hashtable();
				data.Add("type","share_txt");
				data.Add("txt","有面的地方就有江湖，吃了面，总要削一碗来还的。");
				dispatcher.Dispatch(XMainEvent.SHARE_TO_WX,data);
				break;
                case "shengyin":
					
				soService.mute = !view.voiceButtonOn;
                Debug.Log ("声音按纽:" + view.voiceButtonOn);
                dispatcher.Dispatch (AppEvent.VOICE_CONFIG_CHANGE);
				break;
			}
		}
	}
}
