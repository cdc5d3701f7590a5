/*
 * On VOICE_CONFIG_CHANGE, copies ShareObjectService.mute into AudioListener.pause, skipping it
 * while no main camera exists.
 */
using UnityEngine;
using strange.extensions.command.impl;
using talteren.main.service;
namespace talteren.main.controller{
	public class VoiceControllerCommand : Command{
		[Inject] public ShareObjectService soService{get;set;}
		public override void Execute ()
		{
			if(Camera.main != null){
				AudioListener.pause= soService.mute;
			}
		}
	}
}
