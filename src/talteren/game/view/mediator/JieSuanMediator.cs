/*
 * Mediator for the result screen. On register it initializes the view, shows the game's total
 * score and the best score, listens for rank data, and dispatches the ad event with whether the
 * app runs on iPhone. Button names map to actions: playBTN starts a new game, fenxiangBTN sends
 * share text built from the best score, and paihangBTN opens the rank panel.
 */
using System.Collections;
using strange.extensions.mediation.impl;
using UnityEngine;
using strange.extensions.command.api;
using talteren.main.events;
using talteren.game.model;
using talteren.main.model;

namespace talteren.game.view.mediator
{
	public class JieSuanMediator : EventMediator
	{
		[Inject]
		public JieSuanView view {
			get;
			set;
		}

		[Inject]
		public ScoreRankModel srModel {
			get;
			set;
		}

		[Inject]
		public XGameModel gameModel {
			get;
			set;
		}

		public override void OnRegister()
		{
			// init must precede the listener and setScore, because it finds the buttons, texts and
			// audio they use.
			view.init ();
			view.dispatcher.AddListener (JieSuanView.BTN_CLICK_EVENT, onViewBtnClicked);
			view.setScore (gameModel.totleScore, srModel.bestScore);

			srModel.dispatcher.AddListener ("remote_rank_info_update_event", onRankDataUpdated);

			dispatcher.Dispatch (XMainEvent.SHOW_YM_SPOT_AD, (Application.platform == RuntimePlatform.IPhonePlayer));
		}

		void onRankDataUpdated (strange.extensions.dispatcher.eventdispatcher.api.IEvent evt) {
			UnityEngine.Debug.Log (srModel.rankList);
		}

		void onViewBtnClicked (strange.extensions.dispatcher.eventdispatcher.api.IEvent evt) {
			// The event data is the clicked button's GameObject name; names not listed here are
			// ignored.
			switch (evt.data as string) {
			case "playBTN":
				dispatcher.Dispatch (XMainEvent.GAME_START);
				break;
			case "fenxiangBTN":
				Debug.Log ("分享点击了!");

				Hashtable ht = new Hashtable ();
				ht.Add ("type", "share_txt");
				ht.Add ("txt", "最新成绩" + srModel.bestScore + "，我削的不是面条，是寂寞，求超越！");
				dispatcher.Dispatch (XMainEvent.SHARE_TO_WX, ht);
				break;
			case "paihangBTN":
                view.showRankUI();
				break;
			}
		}

		/// <summary>
		/// Detaches from srModel so rank updates stop reaching this mediator once it is removed.
		/// </summary>
		public override void OnRemove() {
			srModel.dispatcher.RemoveListener ("remote_rank_info_update_event", onRankDataUpdated);
		}
	}
}
