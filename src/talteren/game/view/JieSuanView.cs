/*
 * Result screen view. init finds three buttons by scene-wide name and two texts by child name.
 * Each click dispatches BTN_CLICK_EVENT with the button's GameObject name, which JieSuanMediator
 * switches on. setScore plays the attached sound and counts both texts up from 0 over two seconds.
 * init must run before setScore, because setScore uses the fields init fills.
 */
using UnityEngine;
using UnityEngine.UI;
using strange.extensions.mediation.impl;
using talteren.main.events;
using DG.Tweening;

namespace talteren.game.view
{
	public class JieSuanView : EventView
	{
		public const string BTN_CLICK_EVENT = "btn_click_event";
		Button playBtn;
		Button shareBtn;
		Button rankBtn;

        Text score_txt;
        Text best_score_txt;

		public AudioSource _account_music;

		internal void init ()
		{
			// GameObject.Find searches the whole scene, so these names must match the strings
			// JieSuanMediator compares against.
			playBtn = GameObject.Find ("playBTN").GetComponent<Button> ();
			shareBtn = GameObject.Find ("fenxiangBTN").GetComponent<Button> ();
			rankBtn = GameObject.Find ("paihangBTN").GetComponent<Button> ();

			_account_music = gameObject.GetComponent<AudioSource> ();

			score_txt = transform.FindChild ("ScoreText").gameObject.GetComponent<Text> ();
            best_score_txt = transform.FindChild("BestText").gameObject.GetComponent<Text>();

            playBtn.onClick.AddListener (onPlayBtnClick);
			shareBtn.onClick.AddListener (onShareBtnClick);
			rankBtn.onClick.AddListener (onRankBtnClick);
		}

		public void setScore (int curr, int best) {

			_account_music.Play();

			int _v = 0;
			// DOTween interpolates a float from 0 to curr; each step is truncated to int and
			// written to the text. The null check covers updates that arrive after the text is
			// gone.
			DOTween.To (x => _v = (int)x, 0, curr, 2f).SetEase(Ease.InOutQuart).OnUpdate(()=>{
                if (score_txt != null)
                {
                    score_txt.text = _v.ToString();
                }
			});
            int _bv = 0;
            DOTween.To(x => _bv = (int)x, 0, best, 2f).SetEase(Ease.InOutQuart).OnUpdate(() =>
            {
                if (best_score_txt != null)
                {
                    best_score_txt.text = _bv.ToString();
                }
            });
		}

		public void showRankUI() {
			GameObject ranker_panel = Instantiate (Resources.Load("paihang")) as GameObject;
			// Passing false for worldPositionStays keeps the prefab's own local layout under this
			// view's parent.
			ranker_panel.transform.SetParent (transform.parent, false);
			ranker_panel.AddComponent<RankPanelView> ();
		}

		void onPlayBtnClick () {
			dispatcher.Dispatch (BTN_CLICK_EVENT, playBtn.name);
		}

		void onShareBtnClick () {
			dispatcher.Dispatch (BTN_CLICK_EVENT, shareBtn.name);
		}

		void onRankBtnClick () {
            dispatcher.Dispatch(BTN_CLICK_EVENT, rankBtn.name);
        }

		/// <summary>
		/// Listeners are cleared from the buttons before the base teardown.
		/// </summary>
		protected override void OnDestroy ()
		{
			playBtn.onClick.RemoveAllListeners ();
			shareBtn.onClick.RemoveAllListeners ();
			rankBtn.onClick.RemoveAllListeners ();

			base.OnDestroy ();
		}
	}
}
