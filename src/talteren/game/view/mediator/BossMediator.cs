/*
 * Connects the context's SHOW_BOSS_ANGRY event to BossView: registration subscribes the handler
 * and runs the view's init, and each event plays the animations.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using talteren.game.events;
using strange.extensions.dispatcher.eventdispatcher.api;

namespace talteren.game.view.mediator
{
    public class BossMediator : EventMediator
	{
		public BossMediator()
        {
		}

		[Inject]
        public BossView view { get; set; }

		public override void OnRegister()
        {
            dispatcher.AddListener(GameEvent.SHOW_BOSS_ANGRY, onBossAngry);
            view.init();
        }

        private void onBossAngry(IEvent evt)
        {
            view.play();
        }
    }
}
