using UnityEngine;

using talteren.main.service.proxy;
using talteren.main.service.sdks;
using talteren.main.events;
using talteren.main.interfaces;
using talteren.main.model;
using talteren.main.model.vo;

namespace talteren.main.service {
    public class NativeCodeProxy : MonoBehaviour {
        public IWeixin wx;
        public IYoumi ym;

        public INativeApi nApi;
       

        /// <summary>
        /// On iPhone all three native bridges are created here, on Android the share and ad
        /// bridges (nApi stays null). In the editor they stay null, so callers must check.
        /// </summary>
        public NativeCodeProxy() {
			
	
			
			if (Application.platform == RuntimePlatform.IPhonePlayer) {
                wx = new IosWeixin();
				ym = new YoumiIos();
				nApi = new Ios_NativeApi();
				
			}else if (Application.platform == RuntimePlatform.Android) {
				wx = new AndroidWeixin();
				ym = new YoumiAndroid();
			}
        }


    }
}
