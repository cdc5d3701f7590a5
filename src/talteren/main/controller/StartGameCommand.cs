/*
 * Starts play by dispatching LOAD_SCENE with the X_Root scene name.
 */
using UnityEngine;
using strange.extensions.command.impl;
using talteren.main.events;

namespace talteren.main.controller{
	public class StartGameCommand : EventCommand{
		public override void Execute ()
		{
			dispatcher.Dispatch(XMainEvent.LOAD_SCENE,"X_Root");
		}
	}
}
