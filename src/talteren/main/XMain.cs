/*
 * Root context view: Awake stores itself in the static self and builds XMainContext, and
 * onNativeCall forwards a native message string into that context as NATIVE_API_NOTIFY.
 */
using UnityEngine;
using strange.extensions.context.api;
using strange.extensions.context.impl;
using talteren.main.events;
using talteren.main.service;


namespace talteren.main{
	public class XMain : ContextView {
		private static ContextView _self;
		public static ContextView self{
			get{return _self;}
		}
		void Awake()
		{
			_self = this;
			context = new XMainContext(this);
		}
		private void onNativeCall(string msg){
			Debug.Log("收到了原生代码的呼叫,它们说:"+msg);
			(context as XMainContext).nativeCallEventProxy(msg);
		}
	}
}
