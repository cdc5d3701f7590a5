/*
 * Connects the HUD view to the game model and the app-wide dispatcher. View events become app
 * events: reset dispatches GAME_START, home dispatches GOTO_WELCOME, pause dispatches
 * SHOW_YM_SPOT_AD and mute updates the shared sound setting. Model and app events drive the combo
 * display, the timer, the mask, hit tips and game over. The ready-go listener is added before
 * view.init, and the sound toggle is synced from the stored setting last.
 */
using strange.extensions.mediation.impl;
using UnityEngine;
using System.Collections;

namespace talteren.game.view.mediator
{
    public class GameUIMediator : EventMediator
    {


        [Inject]
        public GameUIView view { get; set; }

        [Inject]
        public talteren.game.model.XGameModel gModel { get; set; }

        [Inject]
        public talteren.main.service.ShareObjectService soService { get; set; }

        public override void OnRegister()
        {

            // These literals match the GameUIView constants.
            view.dispatcher.AddListener("ready_go_complete", onReayToPlay);
            view.init();

            view.dispatcher.AddListener("game_paused",onGamePaused);
            view.dispatcher.AddListener("game_mute",onGameMuteChange);
            view.dispatcher.AddListener("game_reset", onGameReset);
            view.dispatcher.AddListener("game_goto_welcome_scene",onBackToWelcomeScene);
            dispatcher.AddListener(talteren.game.events.GameEvent.SET_MASK_VISIBLE,onMaskVisibleEvent);
            dispatcher.AddListener(talteren.game.events.GameEvent.COOK_START_WORK,onGameStart);
            dispatcher.AddListener(talteren.game.events.GameEvent.SHOW_TIP,onShowTip);
            gModel.dispatcher.AddListener("model_game_over",onGameOver);
            gModel.dispatcher.AddListener("combo_changed_event",onScoreChangeEvent);

            // If the stored setting differs from the toggle, the toggle raises its change event,
            // onGameMuteChange writes the same value back and VOICE_CONFIG_CHANGE is dispatched.
            this.view.voiceButtonOn = !this.soService.mute;
        }

        private void onGameReset(strange.extensions.dispatcher.eventdispatcher.api.IEvent evt)
        {
            dispatcher.Dispatch(main.events.XMainEvent.GAME_START);
        }

        private void onBackToWelcomeScene(strange.extensions.dispatcher.eventdispatcher.api.IEvent evt)
        {
            dispatcher.Dispatch(main.events.XMainEvent.GOTO_WELCOME);
        }

        private void onGameMuteChange(strange.extensions.dispatcher.eventdispatcher.api.IEvent evt)
        {
            // Toggle on means sound on, so mute is its inverse.
            this.soService.mute = !this.view.voiceButtonOn;
            dispatcher.Dispatch(main.events.AppEvent.VOICE_CONFIG_CHANGE);
        }

        private void onGamePaused(strange.extensions.dispatcher.eventdispatcher.api.IEvent evt)
        {
            this.dispatcher.Dispatch(talteren.main.events.XMainEvent.SHOW_YM_SPOT_AD);
        }

        private void onShowTip(strange.extensions.dispatcher.eventdispatcher.api.IEvent evt)
        {
            Hashtable ht = evt.data as Hashtable;
            // "type" and "position" are required and "score" is optional. The values are cast
            // directly, so they must be a boxed int and a Vector3.
            if (ht != null && ht.ContainsKey("type") && ht.ContainsKey("position"))
            {
                view.showNoodleHitTip((int)ht["type"], (Vector3)ht["position"], ht.ContainsKey("score")?ht["score"]:null);
            }
        }

        private void onScoreChangeEvent(strange.extensions.dispatcher.eventdispatcher.api.IEvent evt)
        {
            // The data is a bool. True shows the current combo, and every multiple of 5, such as 5
            // or 10, also plays the baoji animation. False hides the combo.
            bool isCombo = (bool)evt.data;
            if (isCombo)
            {
                view.ShowCombo(this.gModel.combo);
                if (this.gModel.combo % 5 == 0)
                {
                    this.view.showBaoJi();
                }
            }
            else
            {
                view.ShowCombo(0);
            }
        }

        private void onGameStart(strange.extensions.dispatcher.eventdispatcher.api.IEvent evt)
        {

            view.HourMeter(true);
        }

        public override void OnRemove()
        {
            // Removes the two model subscriptions added in OnRegister.
            gModel.dispatcher.RemoveListener("model_game_over", onGameOver);
            gModel.dispatcher.RemoveListener("combo_changed_event", onScoreChangeEvent);
        }
        private void onGameOver(strange.extensions.dispatcher.eventdispatcher.api.IEvent evt)
        {
            view.HourMeter(false);
            view.gameOver();
        }

        private void onMaskVisibleEvent(strange.extensions.dispatcher.eventdispatcher.api.IEvent evt)
        {
            view.showMaskBg = (bool)evt.data;
        }


        private void onReayToPlay(strange.extensions.dispatcher.eventdispatcher.api.IEvent evt)
        {
            // This mediator also handles COOK_START_WORK itself in onGameStart, which starts the
            // HUD timer.
            dispatcher.Dispatch(talteren.game.events.GameEvent.COOK_START_WORK);
        }
    }
}
