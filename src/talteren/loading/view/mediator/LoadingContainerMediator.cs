/*
 * Drives an additive load of the scene named in XSceneModel. OnRegister starts the async load with
 * activation held back and a coroutine that feeds progress to the view each frame; when done it
 * dispatches SCENE_LOADED with the scene name and destroys the context view's GameObject.
 */
using UnityEngine;
using System.Collections;
using strange.extensions.context.api;
using strange.extensions.mediation.impl;
using talteren.loading.view;
using talteren.main.model;
using talteren.main.events;

namespace talteren.loading.view.mediator{
	public class LoadingContainerMediator:EventMediator {
		[Inject] public LoadingContainerView view{get;set;}
		[Inject] public XSceneModel sceneModel{get;set;}

		[Inject(ContextKeys.CONTEXT_VIEW)] public GameObject root {get;set;}

		private AsyncOperation ao;
		private string loading_sceneName;

		public override void OnRegister(){
			Debug.Log("开始加载场景:"+sceneModel.curr_need_loaded_scene_name);
			view.init();
			if(!string.IsNullOrEmpty(sceneModel.curr_need_loaded_scene_name)){
				loading_sceneName = sceneModel.curr_need_loaded_scene_name;
				ao = Application.LoadLevelAdditiveAsync(loading_sceneName);
				ao.allowSceneActivation = false;
				StartCoroutine(startLoading());
			}
		}
		IEnumerator startLoading(){
			while(!ao.isDone){
				updateProgress(ao.progress);
				yield return new WaitForEndOfFrame();
			}
			yield return new WaitForEndOfFrame();
			dispatcher.Dispatch(XMainEvent.SCENE_LOADED,loading_sceneName);
			Destroy(root.gameObject);//加载完成,自我销毁
		}

		public void updateProgress(float value){
			// Unity halts an async load at 0.9 while activation is off, so activation is turned on
			// there; otherwise isDone never becomes true and the loop never ends.
			if(!ao.allowSceneActivation && value >= 0.9f){
				ao.allowSceneActivation = true;
			}
			view.setProgress(value);
		}
	}
}
