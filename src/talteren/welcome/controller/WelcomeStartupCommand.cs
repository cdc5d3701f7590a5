/*
 * Runs once on context start. It announces the voice setting, then attaches view components to
 * named scene objects, which makes the bound mediators register and call each view's init. It ends
 * by hiding the loading indicator.
 */
using UnityEngine;
using strange.extensions.command.impl;
using strange.extensions.context.api;
using talteren.main.service;
using talteren.main.events;
using talteren.welcome.view;

namespace talteren.welcome.controller
{
	public class WelcomeStartupCommand:EventCommand
	{
		[Inject(ContextKeys.CONTEXT_VIEW)]
		public GameObject view {get;set;}

        [Inject]
        public ShareObjectService soService { get; set; }



		public override void Execute(){
            dispatcher.Dispatch(AppEvent.VOICE_CONFIG_CHANGE);

            Camera _camera = view.transform.GetComponentInChildren<Camera> ();
			_camera.gameObject.AddComponent<talteren.game.view.CameraView> ();
            var audioS = _camera.gameObject.GetComponent<AudioSource>();
            // Unity's object-to-bool test skips playback when the camera has no AudioSource.
            if (audioS && !soService.mute) {
                audioS.Play();
            }

            // Each named object must exist; a missing one stops Execute with a null reference.
            GameObject play = GameObject.Find("play").gameObject;
			play.AddComponent<talteren.welcome.view.StartGameBtnView> ();

			GameObject _am = GameObject.Find("am").gameObject;
			_am.AddComponent<CenterAnimationView> ();

			view.transform.FindChild ("s_loading").gameObject.SetActive (false);
            view.transform.FindChild("UI_layer").gameObject.AddComponent<UIView>();



		}


	}
}
