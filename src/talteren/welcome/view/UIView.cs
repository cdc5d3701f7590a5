/*
 * Wires the share, rank and voice controls found by child name and reports each use as
 * BTN_CLICK_EVENT carrying that control's object name, which UIMediator switches on. It also
 * spawns the rank panel on request.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using UnityEngine.UI;
using talteren.game.view;

namespace talteren.welcome.view
{
	public class UIView:EventView
	{

		public const string BTN_CLICK_EVENT = "btn_click_event";

		private Toggle voice_btn;

		internal void init(){

			transform.FindChild ("mask").gameObject.SetActive (false);

			Button share_btn = transform.FindChild ("fenxiang").gameObject.GetComponent<Button> ();
			share_btn.onClick.AddListener (() => {
				onBtnClicked(share_btn.gameObject.name);
			});

			Button rank_btn = transform.FindChild ("paihang").gameObject.GetComponent<Button> ();
			rank_btn.onClick.AddListener (() => {
				onBtnClicked(rank_btn.gameObject.name);
			});

            voice_btn = transform.FindChild("shengyin").gameObject.GetComponent<Toggle>();
            voice_btn.gameObject.SetActive(false);
			// The voice toggle is hidden but still wired, so setting voiceButtonOn to a new value
			// also dispatches its name.
			voice_btn.onValueChanged.AddListener ((bool value) => {
				onBtnClicked(voice_btn.gameObject.name);
			});
		}

		
		public bool voiceButtonOn{
			get{return voice_btn.isOn;}
			set{voice_btn.isOn = value;}
		}

        private void onBtnClicked(string btn_name){
			dispatcher.Dispatch(BTN_CLICK_EVENT,btn_name);
		}

		public void showRankUI(){
			// Each call creates a fresh panel from the paihang resource; passing false for
			// worldPositionStays keeps its prefab layout under this transform.
			GameObject _rank_ui = Instantiate( Resources.Load("paihang")) as GameObject;
			_rank_ui.AddComponent<RankPanelView> ();
			_rank_ui.transform.SetParent (transform, false);
		}
	}
}
