/*
 * Shows a native alert through nApi when it exists and the event data is a NotifyVo; otherwise
 * nothing happens.
 */
using UnityEngine;

using strange.extensions.command.impl;
using talteren.main.service;
using talteren.main.model.vo;
namespace talteren.main.controller{
	public class ShowNotifyCommand : EventCommand{
		[Inject] public NativeCodeProxy ncProxy{get;set;}
		public override void Execute ()
		{
			if(ncProxy.nApi != null &&(evt.data is NotifyVo)){
				ncProxy.nApi.alert((NotifyVo)evt.data);
			}
		}
	}
}
