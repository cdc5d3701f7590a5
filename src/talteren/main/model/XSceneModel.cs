/*
 * Tracks one scene change at a time. loadScene remembers the target and additively loads the
 * "Loading" scene. setSceneLoaded with the same name then makes the target current and clears the
 * pending name.
 */
using UnityEngine;

namespace talteren.main.model
{
	public class XSceneModel
	{
		public XSceneModel ()
		{
		}

		private string _curr_scene_name;

		private string _loading_scene_name;



		public string curr_scene_name{
			get{
				return this._curr_scene_name;
			}
		}

		public string curr_need_loaded_scene_name{
			get{
				return this._loading_scene_name;
			}
		}

		public void loadScene(string scene_name){
			// While a load is pending, further requests are dropped. A null or empty name still
			// loads the Loading scene but marks nothing pending.
			if (!this.isLoading) {
				_loading_scene_name = scene_name;
				Debug.Log("开始加载新场景:"+scene_name);
				Application.LoadLevelAdditiveAsync("Loading");
			}
		}

		public bool isLoading{
			get{
				return !string.IsNullOrEmpty(_loading_scene_name);
			}
		}

		public void setSceneLoaded(string scene_name){
			// A name other than the pending one is ignored.
			if(this._loading_scene_name == scene_name){
				Debug.Log("场景:'"+scene_name+"'加载完成!");
				this._loading_scene_name = null;
				this._curr_scene_name = scene_name;
			}
		}
	}
}
