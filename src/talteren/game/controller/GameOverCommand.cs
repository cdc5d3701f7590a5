/*
 * Runs on each game-over event: it reports the final score outward, shows the mask, then attaches
 * the settlement view and slides it into place.
 */
using UnityEngine;
using strange.extensions.command.impl;
using strange.extensions.context.api;
using talteren.game.events;
using talteren.game.view;
using DG.Tweening;
using talteren.game.model;
using talteren.main.events;


namespace talteren.game.controller
{
    public class GameOverCommand : EventCommand
    {
        public GameOverCommand()
        {

        }

        [Inject(ContextKeys.CONTEXT_VIEW)]
        public GameObject view { get; set; }

        [Inject]
        public XGameModel gModel { get; set; }
        public override void Execute()
        {

            // The payload is the model's total score at this moment.
            dispatcher.Dispatch(XMainEvent.GAME_OVER, gModel.totleScore);

            GameObject jiesuan = GameObject.Find("jiesuan");
            dispatcher.Dispatch(GameEvent.SET_MASK_VISIBLE, true);
            // Adding the view lets its bound mediator attach; the object named "jiesuan" must be
            // active, or Find returns null.
            jiesuan.AddComponent<JieSuanView>();

            // Tweens to world y 0 over 0.7 seconds with an elastic overshoot.
            jiesuan.transform.DOMoveY(0, 0.7f).SetEase(Ease.OutElastic);
        }
    }
}
