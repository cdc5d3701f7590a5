/*
 * Boots the welcome scene with StrangeIoC. The ContextView builds its context in Awake, and the
 * context maps the start command and the view-to-mediator pairs, so each view component added
 * later gets its mediator.
 */
using strange.extensions.context.impl;
using UnityEngine;
using talteren.game.model;
using talteren.main.service;

namespace talteren.welcome
{
	public class XWelcome:ContextView
	{
		
		void Awake(){ 
			context = new XWelcomeContext (this);
		}

	}

	public class XWelcomeContext: MVCSContext
	{
		public XWelcomeContext(MonoBehaviour view):base(view){
			Debug.Log ("INIT XWelcomeContext");
		}


		protected override void mapBindings(){
			commandBinder.Bind (strange.extensions.context.api.ContextEvent.START).To<talteren.welcome.controller.WelcomeStartupCommand> ().Once();
			// ShareObjectService is bound as a singleton only when this is the first context
			// created; WelcomeStartupCommand and UIMediator both inject it.
			if(this == firstContext){
				injectionBinder.Bind(typeof(ShareObjectService)).ToSingleton();

			}
			mediationBinder.Bind<talteren.welcome.view.CenterAnimationView>().To<talteren.welcome.view.mediator.CenterAnimationMediator>();
            mediationBinder.Bind<talteren.welcome.view.UIView>().ToMediator<talteren.welcome.view.mediator.UIMediator>();
            mediationBinder.Bind<talteren.game.view.RankPanelView>().ToMediator<talteren.game.view.mediator.RankPanelMediator>();
            mediationBinder.Bind<talteren.welcome.view.StartGameBtnView>().To<talteren.welcome.view.mediator.StartGameBtnMediator>();

		}
	}
}
