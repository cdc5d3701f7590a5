/*
 * Wires the cook view into the game. Swipes become SHOOTE_NOODLE events, the start-work event
 * enables swiping, wasted noodles and empty bowls trigger the sad animation, and the model's game
 * over pauses the cook. It also shows a first-run guide until a swipe happens while noodleNum is
 * above 2, then stores a flag so the guide stays hidden on later runs.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using strange.extensions.context.api;
using talteren.game.events;
using talteren.game.model;
using strange.extensions.dispatcher.eventdispatcher.api;
using talteren.model.vo;

namespace talteren.game.view.mediator
{
	public class CookMediator : EventMediator
	{
        /// <summary>
        /// Holds the guide object while it is on screen; it stays null when the guide was already
        /// completed.
        /// </summary>
        private GameObject _guide;
        public CookMediator()
		{

		}

		[Inject(ContextKeys.CONTEXT_VIEW)]
		public GameObject context_view { get; set; }
        [Inject]
        public CookView view { get; set; }
        [Inject]
        public talteren.game.model.XGameModel gModel { get; set; }
		public override void OnRegister()
		{
            view.init();
            this.view.dispatcher.AddListener(CookView.ONSWIPGESTURE_EVENT, onSiwpGestureEvent);
            gModel.dispatcher.AddListener(XGameModel.GAME_OVER, onGameOver);
            dispatcher.AddListener(GameEvent.NOODLE_WASTE, onNoodleWaste);
            // Empty bowls share the waste handler, so both make the cook look sad.
            dispatcher.AddListener(GameEvent.BOWL_EMPTY, onNoodleWaste);
            dispatcher.AddListener(GameEvent.COOK_START_WORK, onCookStart);
            // GetInt returns 0 when the key is absent, so the guide appears on first launch.
            int sv = PlayerPrefs.GetInt(ShareObjectKey.GuideStatusKey);
            if (sv <= 0)
            {
                // Loads the "guide" prefab from Resources and parents it under the context view.
                _guide = GameObject.Instantiate(Resources.Load("guide")) as GameObject;
                _guide.transform.SetParent(context_view.transform);
            }

        }
        public override void OnRemove()
        {
            // Unhooks from the model and the context, which outlive this view.
            gModel.dispatcher.RemoveListener(XGameModel.GAME_OVER, onGameOver);
            dispatcher.RemoveListener(GameEvent.NOODLE_WASTE, onNoodleWaste);
            dispatcher.RemoveListener(GameEvent.BOWL_EMPTY, onNoodleWaste);
            dispatcher.RemoveListener(GameEvent.COOK_START_WORK, onCookStart);
        }
        private void onCookStart(IEvent evt)
        {
            view.StartWork();
        }
        private void onGameOver(IEvent evt)
        {
            view.pause = true;
        }

        /// <summary>
        /// 浪费面条伤心
        /// </summary>
        private void onNoodleWaste(IEvent evt)
        {
            view.PlaySad();
        }
        /// <summary>
        /// 厨师发射手势 
        /// </summary>
        private void onSiwpGestureEvent(IEvent evt)
        {
            // Only ShootInfoStruct payloads are forwarded; anything else is ignored.
            if (evt.data is ShootInfoStruct)
            {
                dispatcher.Dispatch(GameEvent.SHOOTE_NOODLE, evt.data);

                // Unity reports a destroyed object as null, so after the first removal this check
                // fails and the flag is written only once.
                if (gModel.noodleNum > 2 && _guide != null)
                {
                    GameObject.Destroy(_guide);
                    // Storing 1 makes the check in OnRegister skip the guide on later runs.
                    PlayerPrefs.SetInt(ShareObjectKey.GuideStatusKey, 1);
                }
            }
        }
    }
}
