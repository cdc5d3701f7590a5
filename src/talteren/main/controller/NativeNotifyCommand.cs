/*
 * Maps native message strings to YoumiEvent dispatches with a bool payload: play complete and
 * break send VIDEO_PLAY_INFO_UPDATE true and false, is_legal and no_legal send
 * VIDEO_LEGAL_INFO_UPDATE, and statue 0 sends VIDEO_STATUE_UPDATE true while statue 1 or 2 send
 * false. Any other string, and non-string data, are ignored.
 */
using UnityEngine;
using strange.extensions.command.impl;
using talteren.main.events;
namespace talteren.main.controller{
	public class NativeNotifyCommand : EventCommand{
		public override void Execute ()
		{
			Debug.Log("NativeNotifyCommand->"+evt.data);
			if(evt.data!=null && (evt.data is string)){
				switch(evt.data as string){
				case "ym_video_play_complete":
					dispatcher.Dispatch(YoumiEvent.VIDEO_PLAY_INFO_UPDATE,true);
					break;
				case "ym_video_break":
					dispatcher.Dispatch(YoumiEvent.VIDEO_PLAY_INFO_UPDATE,false);
					break;
				case "ym_video_is_legal":
					dispatcher.Dispatch(YoumiEvent.VIDEO_LEGAL_INFO_UPDATE,true);
					break;
				case "ym_video_no_legal":
					dispatcher.Dispatch(YoumiEvent.VIDEO_LEGAL_INFO_UPDATE,false);
					break;
				case "ym_video_statue:0":
					dispatcher.Dispatch(YoumiEvent.VIDEO_STATUE_UPDATE,true);
					break;
				case "ym_video_statue:1":
				case "ym_video_statue:2":
					dispatcher.Dispatch(YoumiEvent.VIDEO_STATUE_UPDATE,false);
					break;
				}

			}

		}
	}
}
