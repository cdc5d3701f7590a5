/*
 * init, called by its mediator, hooks a touch checker and starts the play animation; clicks on the
 * object named wan replay the sound and dispatch WAN_CLICK_EVENT.
 */
using strange.extensions.mediation.impl;
using UnityEngine;
using strange.extensions.dispatcher.eventdispatcher.api;

namespace talteren.welcome.view
{
	public class CenterAnimationView:EventView
	{
		public const string WAN_CLICK_EVENT = "WanClickEvent";
		private Animator amt;

		internal void init ()
		{
			amt = GetComponent<Animator> ();
			gameObject.AddComponent<UI_TouchChecker>().dispatcher.AddListener(UI_TouchChecker.POINTCLICK_EVENT,onClick); 
			amt.StartRecording (0);
			amt.Play ("play");
		}

		private void onClick (IEvent evt)
		{
			if(evt.data is GameObject && (evt.data as GameObject).name == "wan"){
				Camera.main.gameObject.GetComponent<AudioSource> ().Play ();
				// Normalized time 0 restarts the state even while it is mid-play.
				amt.Play ("play",0,0.0f);
				dispatcher.Dispatch (WAN_CLICK_EVENT);
			}
		}
	}

}
