/*
 * Shows load progress as a truncated percentage in its GameObject's Text, e.g. 0.456 shows "45%";
 * init must run before setProgress.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using UnityEngine.UI;

namespace talteren.loading.view{
	public class LoadingContainerView : EventView {
		private Text _loadingText;
		internal void init(){
			_loadingText = gameObject.GetComponent<Text>();
		}
		internal void setProgress(float val){
			_loadingText.text = ((int)(val*100)).ToString()+"%";
		}
	}
}
