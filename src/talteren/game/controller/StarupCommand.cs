/*
 * Builds the playing scene once when the context starts. It starts looping background music on the
 * context view, hides the loading child, creates the noodle and bowl container objects and
 * attaches view components to named scene objects. Each attached view gets its mediator through
 * the context's bindings.
 */
using System;
using UnityEngine;
using strange.extensions.command.impl;
using strange.extensions.context.api;
using talteren.game.view;
using talteren.main.events;

namespace talteren.game.controller
{
	public class StarupCommand : EventCommand
	{

        public StarupCommand()
		{

		}
		[Inject(ContextKeys.CONTEXT_VIEW)]
		public GameObject view { get; set; }

		public override void Execute()
		{
            
            //启动背景音乐
            AudioSource audioSource = this.view.gameObject.AddComponent<AudioSource>();
            audioSource.clip = Resources.Load("voice/background" + UnityEngine.Random.Range(0, 1).ToString(), typeof(AudioClip)) as AudioClip;
            audioSource.loop = true;
            audioSource.volume = 0.5f;
            audioSource.Play();
            // Sent only after the AudioSource has been added and started.
            dispatcher.Dispatch(AppEvent.VOICE_CONFIG_CHANGE);
            //移除Loading
            this.view.transform.FindChild("s_loading").gameObject.SetActive(false);

            GameObject objNoodle = new GameObject();
			objNoodle.name = "NoodleContainer";
            var noodleContainerView = objNoodle.AddComponent<NoodleContainerView>();
			// Parented under the context view, like the desktop object created below.
			objNoodle.transform.parent = this.view.transform;
            

            // GameObject.Find returns only active objects; each named object here must exist and
            // be active, or the AddComponent call throws.
            GameObject objCook = GameObject.Find("Cook");
            objCook.AddComponent<CookView>();

            GameObject.Find("UI_Root").AddComponent<GameUIView>();

            //boss逻辑
            GameObject.Find("BGdaoju").AddComponent<BossView>();

            //警告逻辑
            GameObject.Find("baojing").AddComponent<WarningView>();

            // FindChild searches direct children only, so ScoreBar must sit directly under the
            // context view.
            this.view.transform.FindChild("ScoreBar").gameObject.AddComponent<ScoreBarView>();

            GameObject objBowl = new GameObject();
            objBowl.name = "desktop";
            objBowl.AddComponent<BowlContainerView>();
            objBowl.transform.parent = this.view.transform;
        }
	}
}
