/*
 * Runs on context start. It removes the previous scene's root object, unloads unused assets when
 * the scene changes, then attaches the loading view to the progress text and a CameraView to the
 * context camera.
 */
using UnityEngine;
using strange.extensions.command.impl;
using talteren.loading.view;

namespace talteren.loading.controller
{
    public class StarupCommand : EventCommand
    {
        public StarupCommand()
        {
        }

        [Inject(strange.extensions.context.api.ContextKeys.CONTEXT_VIEW)]
        public GameObject view { get; set; }

        [Inject]
        public talteren.main.model.XSceneModel sceneModel{ get; set; }


        override public void Execute()
        {
            if (!string.IsNullOrEmpty(sceneModel.curr_scene_name))
            {
                // The previous scene's root is found by an object name equal to the scene name.
                GameObject _tmp = GameObject.Find(sceneModel.curr_scene_name);
                if (_tmp != null)
                {
                    GameObject.Destroy(_tmp);
                }
            }
            if (sceneModel.curr_scene_name != sceneModel.curr_need_loaded_scene_name)
            {
                
                Resources.UnloadUnusedAssets();

            }

            // Requires an object named "LoadingProgressText" in the scene and a Camera under the
            // context view.
            GameObject _progress_txt = GameObject.Find("LoadingProgressText");
            _progress_txt.AddComponent<LoadingContainerView>();

            this.view.transform.GetComponentInChildren<Camera>().gameObject.AddComponent<talteren.game.view.CameraView>();
        }

    }
}
