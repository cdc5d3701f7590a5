/*
 * Sets up the StrangeIoC bindings for the main context. Services and the scene and score models
 * are singletons, shared with child contexts through CrossContext except NativeCodeProxy; the
 * listed events are bridged across contexts, and each event is mapped to the command that handles
 * it. ContextEvent.START runs AppStarupCommand, which dispatches GOTO_WELCOME, which in turn
 * dispatches LOAD_SCENE for the Welcome scene.
 */
using UnityEngine;
using strange.extensions.context.api;
using strange.extensions.context.impl;
using strange.extensions.mediation.impl;
using talteren.main.events;
using talteren.main.service;
using talteren.main.model;
using talteren.main.controller;

namespace talteren.main{
	public class XMainContext : MVCSContext {
		public XMainContext(MonoBehaviour view)
			:base(view)
		{
			Debug.Log("INIT XMainContext");
		}
		
		protected override void mapBindings()
		{
			injectionBinder.Bind<global::talteren.main.service.HTTPService>().ToSingleton().CrossContext();
			injectionBinder.Bind<global::talteren.main.service.SocketService>().ToSingleton().CrossContext();

			injectionBinder.Bind<global::talteren.main.service.ShareObjectService>().ToSingleton().CrossContext();

			// Bound without CrossContext, so child contexts do not receive this instance by
			// injection.
			injectionBinder.Bind<global::talteren.main.service.NativeCodeProxy>().ToSingleton();

			// Bridged events dispatched in any joined context also reach this dispatcher, so the
			// commands bound below run wherever the event starts.
			crossContextBridge.Bind(XMainEvent.LOAD_SCENE);
			crossContextBridge.Bind(XMainEvent.GOTO_WELCOME);
			crossContextBridge.Bind(XMainEvent.SCENE_LOADED);
			crossContextBridge.Bind(XMainEvent.SCORE_CHANGE);
			crossContextBridge.Bind(XMainEvent.GAME_OVER);
			crossContextBridge.Bind(XMainEvent.GAME_START);
			crossContextBridge.Bind(XMainEvent.SHARE_TO_WX);
			crossContextBridge.Bind(XMainEvent.SHOW_YM_SPOT_AD);
			crossContextBridge.Bind(XMainEvent.NOTIFY);
			crossContextBridge.Bind(XMainEvent.SHOW_EVALUATE_PAGE);
			crossContextBridge.Bind(AppEvent.VOICE_CONFIG_CHANGE);
			crossContextBridge.Bind(AppEvent.NATIVE_API_NOTIFY);
			injectionBinder.Bind<XSceneModel>().ToSingleton().CrossContext();
			injectionBinder.Bind<ScoreRankModel>().ToSingleton().CrossContext();
			commandBinder.Bind(AppEvent.VOICE_CONFIG_CHANGE).To<VoiceControllerCommand>();

			commandBinder.Bind(AppEvent.NATIVE_API_NOTIFY).To<NativeNotifyCommand>();

			commandBinder.Bind(XMainEvent.LOAD_SCENE).To<LoadSceneCommand>();
			commandBinder.Bind(XMainEvent.GOTO_WELCOME).To<GameToWelcomeSceneCommand>();
			commandBinder.Bind(XMainEvent.SCENE_LOADED).To<SceneLoadedCommand>();
			commandBinder.Bind(XMainEvent.GAME_START).To<StartGameCommand>();
			commandBinder.Bind(XMainEvent.GAME_OVER).To<GameOverCommand>();
			commandBinder.Bind(XMainEvent.SHARE_TO_WX).To<ShareToWeixinCommand>();
			commandBinder.Bind(XMainEvent.SHOW_YM_SPOT_AD).To<ShowYoumiSpotADCommand>();
			commandBinder.Bind(XMainEvent.NOTIFY).To<ShowNotifyCommand>();
			commandBinder.Bind(XMainEvent.SHOW_EVALUATE_PAGE).To<ShowEvaluatePageCommand>();
			// Once unbinds after the first START, so the startup command cannot run twice.
			commandBinder.Bind(ContextEvent.START).To<AppStarupCommand>().Once();
		}
		/// <summary>
		/// NativeNotifyCommand handles the resulting event and maps the message to YoumiEvent
		/// dispatches.
		/// </summary>
		public void nativeCallEventProxy(string msg){
			dispatcher.Dispatch(AppEvent.NATIVE_API_NOTIFY,msg);
		}
	}
}
