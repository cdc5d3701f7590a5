/*
 * Keeps the warning animation in step with the model's score changes until the game ends, then
 * hides it for the rest of the round.
 */
using strange.extensions.mediation.impl;

namespace talteren.game.view.mediator
{
    public class WarningMediator : EventMediator
    {

        /// <summary>
        /// Set once at game over and never cleared, so later score changes cannot show the warning
        /// again.
        /// </summary>
        private bool is_gameOver;

        [Inject]
        public WarningView view { get; set; }

        [Inject]
        public talteren.game.model.XGameModel gModel { get; set; }

        public WarningMediator()
        {
        }

        public override void OnRegister()
        {
            view.init();
            gModel.dispatcher.AddListener("game_score_change", onScoreChangeEvent);
            gModel.dispatcher.AddListener("model_game_over",onGameOverEvent);
        }

        

        private void onScoreChangeEvent(strange.extensions.dispatcher.eventdispatcher.api.IEvent evt)
        {
            if (!is_gameOver)
            {
                view.speed = gModel.getWarningAnimSpeed();
            }
        }

        private void onGameOverEvent(strange.extensions.dispatcher.eventdispatcher.api.IEvent evt)
        {
            is_gameOver = true;
            // A speed of 0 is below 1, so this plays the hide state.
            view.speed = 0;
        }
    }
}
