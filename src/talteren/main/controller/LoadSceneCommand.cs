/*
 * Passes the scene name from the event data to XSceneModel.loadScene and resets Time.timeScale to
 * 1; a null, empty or non-string name throws.
 */
using UnityEngine;
using strange.extensions.command.impl;
using System;
using talteren.main.model;

namespace talteren.main.controller{
	public class LoadSceneCommand:EventCommand{
		[Inject] public XSceneModel sceneModel{get;set;}
		public override void Execute(){
			string path = evt.data as String;
			if(string.IsNullOrEmpty(path)){
				throw new Exception("Can't load a module with a null or empty filepath.");
			}
			sceneModel.loadScene(path);
			Time.timeScale = 1;
		}
	}
}
