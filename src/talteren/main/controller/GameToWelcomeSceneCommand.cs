/*
 * Requests the Welcome scene by dispatching LOAD_SCENE, which LoadSceneCommand handles.
 */
using UnityEngine;
using strange.extensions.command.impl;
using talteren.main.events;

namespace talteren.main.controller{
	public class GameToWelcomeSceneCommand:EventCommand{
		public override void Execute(){
			dispatcher.Dispatch(XMainEvent.LOAD_SCENE,"Welcome");
		}
	}
}
