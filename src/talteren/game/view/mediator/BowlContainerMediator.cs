/*
 * Passes bowl results from BowlContainerView into the shared model and reacts to the outcome with
 * sounds, an empty-bowl event and game-over handling.
 */
using System;
using UnityEngine;
using System.Collections;
using strange.extensions.mediation.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.api;
using talteren.game.events;
using talteren.game.model;

namespace talteren.game.view.mediator
{
	public class BowlContainerMediator : EventMediator
	{
		public BowlContainerMediator()
		{

		}

		[Inject]
		public BowlContainerView view { get; set; }
        [Inject]
        public talteren.game.model.XGameModel gModel { get; set; }

        public override void OnRegister()
		{
            view.init();
            // The bowl view dispatches on its own dispatcher, separate from the context
            // dispatcher.
            this.view.dispatcher.AddListener(BowlContainerView.BOWL_KILL_EVENT, OnBowlKilledEvent);
            // Removed again in OnRemove, since the model is a context singleton that outlives this
            // view.
            gModel.dispatcher.AddListener(XGameModel.GAME_OVER, onGameOver);

        }

        private void onGameOver(IEvent evt)
        {
            // Turns the model's game over into the context's GAME_OVER, which runs
            // GameOverCommand, and then pauses the bowls.
            dispatcher.Dispatch(GameEvent.GAME_OVER, gModel.totleScore);
            view.pause = true;
        }

        public override void OnRemove()
        {
            gModel.dispatcher.RemoveListener(XGameModel.GAME_OVER, onGameOver);
        }

        /// <summary>
        /// 碗被击中
        /// </summary>
        public void OnBowlKilledEvent(IEvent evt)
        {
            // The payload must be a Hashtable with a string "bowl_type" and an int "noodle_num";
            // other types make the casts throw.
            System.Collections.Hashtable ht = evt.data as System.Collections.Hashtable;
            //bowl_type,noodle_num
            string bowl_type = (string)ht["bowl_type"];
            int noodle_num = (int)ht["noodle_num"];
            // Parses the characters after the first four as the type number, e.g. "bowl3" gives 3.
            int bowl_type_num = System.Convert.ToInt32(bowl_type.Substring(4, bowl_type.Length - 4));            
            if (noodle_num <= 0)
            {
                dispatcher.Dispatch(GameEvent.BOWL_EMPTY);
            }
            // The model is updated before the full check, so combo and mood already reflect this
            // bowl.
            gModel.bowlCheck(bowl_type_num, noodle_num);
            // Uses the unclamped count, which is full whenever it reaches capacity: bowl 2 with 4
            // noodles plays the success sound.
            if (gModel.isFull(bowl_type_num, noodle_num))
            {
                view.playMusic(true);
            }
            else if (noodle_num == 0)
            {
                view.playMusic(false);
            }
        }
    }
}
