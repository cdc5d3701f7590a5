/*
 * Opens the native evaluation page through nApi, only on an iPhone player and only when nApi is
 * present.
 */
using UnityEngine;
using strange.extensions.command.impl;
using talteren.main.service;

namespace talteren.main.controller{
	public class ShowEvaluatePageCommand : EventCommand{
		[Inject] public NativeCodeProxy ncProxy{get;set;}
		public override void Execute ()
		{
			if(ncProxy.nApi!=null && Application.platform == RuntimePlatform.IPhonePlayer){
				ncProxy.nApi.showEvaluatePage();
			}
		}
	}
}
