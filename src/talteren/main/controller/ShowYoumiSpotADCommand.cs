/*
 * Shows an ad through the ym proxy when canShow is true. Data true asks for a video: the command
 * retains itself, listens for VIDEO_STATUE_UPDATE and calls hasVideo, while any other data shows a
 * spot ad. When a video is available it plays with sound muted through ShareObjectService and
 * VOICE_CONFIG_CHANGE, and sound comes back when VIDEO_PLAY_INFO_UPDATE arrives; each path ends in
 * Release.
 */
using UnityEngine;
using strange.extensions.command.impl;
using talteren.main.service;
using talteren.main.events;
using strange.extensions.dispatcher.eventdispatcher.api;

namespace talteren.main.controller{
	public class ShowYoumiSpotADCommand : EventCommand{
		[Inject] public NativeCodeProxy nProxy{get;set;}
		[Inject] public ShareObjectService soService{get;set;}
		public override void Execute ()
		{
			Debug.Log("ShowYoumiSpotADCommand->"+evt.data);
			if(nProxy.ym != null && nProxy.ym.canShow){
				if(evt.data is bool && (bool)evt.data==true){
					Retain();
					dispatcher.AddListener(YoumiEvent.VIDEO_STATUE_UPDATE,onYoumiVideoCanPlayInfoUpdate);
					nProxy.ym.hasVideo();
				}else{
					nProxy.ym.showSpot();
				}
			}
		}
		/// <summary>
		/// Mute setting before the video, so sound is switched back on afterwards only if it was
		/// on.
		/// </summary>
		bool _mute;
		void onYoumiVideoCanPlayInfoUpdate(IEvent evt){
			dispatcher.RemoveListener(YoumiEvent.VIDEO_STATUE_UPDATE,onYoumiVideoCanPlayInfoUpdate);
			if(evt.data is bool && ((bool)evt.data)==true){
				Debug.Log("说明有视频广告了!");
				_mute = soService.mute;
				nProxy.ym.showVideo();
				if(!_mute){
					soService.mute = true;
					dispatcher.Dispatch(AppEvent.VOICE_CONFIG_CHANGE);
					dispatcher.AddListener(YoumiEvent.VIDEO_PLAY_INFO_UPDATE,onYouMiVideoPlayComplete);
					return;
				}

			}
			Release();

		}
		void onYouMiVideoPlayComplete(IEvent evt){
			dispatcher.RemoveListener(YoumiEvent.VIDEO_PLAY_INFO_UPDATE,onYouMiVideoPlayComplete);
			if(!_mute){
				soService.mute = false;
				dispatcher.Dispatch(AppEvent.VOICE_CONFIG_CHANGE);
			}
			Release();
		}

	}
}
