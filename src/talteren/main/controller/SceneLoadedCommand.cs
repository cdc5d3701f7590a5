/*
 * Marks the scene named in the event data as loaded in XSceneModel; non-string data is passed on
 * as null.
 */
using UnityEngine;
using strange.extensions.command.impl;
using talteren.main.model;

namespace talteren.main.controller{
	public class SceneLoadedCommand : EventCommand{
		[Inject] public XSceneModel sceneModel{get;set;}
		public override void Execute ()
		{
			sceneModel.setSceneLoaded(evt.data as string);
		}
	}
}
