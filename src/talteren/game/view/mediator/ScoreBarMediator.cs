/*
 * Keeps the score bar in step with XGameModel by copying totleScore and moodScore into the view on
 * each "game_score_change", and once at register after view.init.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using strange.extensions.command.api;
using talteren.game.events;
using talteren.game.model;

namespace talteren.game.view.mediator
{
    public class ScoreBarMediator : EventMediator
    {
        [Inject]
        public ScoreBarView view
        {
            get;
            set;
        }

        [Inject]
        public XGameModel gModel {
            get;
            set;
        }

        public override void OnRegister()
        {
            gModel.dispatcher.AddListener("game_score_change", onScoreChange);
            view.init();
            // A null event is fine, because onScoreChange reads only the model.
            onScoreChange(null);
        }

        void onScoreChange(strange.extensions.dispatcher.eventdispatcher.api.IEvent evt)
        {
            view.score = gModel.totleScore;
            view.moodScore = gModel.moodScore;
        }
    }
}
