/*
 * init wires the Button; each click plays this object's AudioSource, then dispatches
 * START_BTN_CLICK_EVENT, which StartGameBtnMediator turns into GAME_START.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using UnityEngine.UI;

namespace talteren.welcome.view
{
	public class StartGameBtnView:EventView
	{
		internal const string START_BTN_CLICK_EVENT = "start_btn_Click_Event";

		private Button btn;

		internal void init(){
			btn = gameObject.GetComponent<Button> ();
			btn.onClick.AddListener (onBtnClick);
		}

		void onBtnClick ()
		{
			gameObject.GetComponent<AudioSource> ().Play ();
			dispatcher.Dispatch (START_BTN_CLICK_EVENT);
		}
	}
}
