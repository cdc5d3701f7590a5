/*
 * Runs the button view's init when registered, then turns each START_BTN_CLICK_EVENT from the view
 * into a GAME_START dispatch on the context dispatcher.
 */
using strange.extensions.mediation.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine.UI;
using UnityEngine;
using talteren.welcome.view;
using talteren.main.events;

namespace talteren.welcome.view.mediator
{
	public class StartGameBtnMediator:EventMediator
	{
		[Inject]
		public StartGameBtnView view{get;set;}

		public override void OnRegister ()
		{
			view.init ();
			view.dispatcher.AddListener (StartGameBtnView.START_BTN_CLICK_EVENT,onPlayBtnclick) ;	
		}

		private void onPlayBtnclick (IEvent evt)
		{
			dispatcher.Dispatch (XMainEvent.GAME_START);
		}
	}
}
