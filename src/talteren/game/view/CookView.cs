/*
 * Turns swipes on the cook into shot data. init prepares raycasting for input, StartWork attaches
 * a swipe recognizer, and each recognized swipe is sent as a ShootInfoStruct on the view's
 * dispatcher while a cook animation plays. The _playing flag decides whether swipes are forwarded,
 * and PlaySad shows the sad animation on request.
 */
using System;
using UnityEngine;
using strange.extensions.mediation.api;
using strange.extensions.mediation.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.context.api;
using strange.extensions.context.impl;

namespace talteren.game.view
{
	/// <summary>
	/// Has only empty hooks; init adds it to the cook object.
	/// </summary>
	public class CookMouseChecker : EventView
	{
		public CookMouseChecker()
		{
        }

		void Start()
		{
        }

		void Update()
		{

		}

		void OnMouseDown()
		{
		}
	}

	public class CookView : EventView
	{
		internal const string ONSWIPGESTURE_EVENT = "onswipgesture_event";
        private GameObject right_arm,left_arm;
        private bool _playing;
        public CookView()
		{

		}

		/// <summary>
		/// Runs from the mediator's registration; it marks the view as playing and gives input
		/// raycasts the cameras present at that moment.
		/// </summary>
		internal void init()
		{
            _playing = true;
            gameObject.AddComponent<CookMouseChecker>();
            // Camera.allCameras lists enabled cameras only.
            var screenRaycaster = gameObject.AddComponent<ScreenRaycaster>();
            screenRaycaster.Cameras = Camera.allCameras;

            Animator anim = gameObject.GetComponent<Animator>();
            right_arm = transform.Find("Sprite_youshou").gameObject;
            left_arm = GameObject.Find("Sprite_zuoshou").gameObject;
            Uni2DSprite right_handle = right_arm.GetComponent<Uni2DSprite>(); 
            Uni2DSprite left_handle = left_arm.GetComponent<Uni2DSprite>();
        }

        void tappedHandler(object sender, EventArgs eventArgs)
        {
        }


        public void StartWork()
        {
            // Guarded so that repeated StartWork calls neither add a second recognizer nor
            // subscribe onGesture twice.
            if (gameObject.GetComponent<SwipeRecognizer>() == null)
            {
                SwipeRecognizer sr = gameObject.AddComponent<SwipeRecognizer>();
                // Very low distance and speed limits let short, slow swipes count as gestures.
                sr.MinDistance = 0.001f;
                Debug.Log("sr.MinDistance:" + sr.MinDistance);
                Debug.Log("sr.MaxDistance:" + sr.MaxDistance);
                Debug.Log("sr.MinVelocity:" + sr.MinVelocity);
                sr.MinVelocity = 0.001f;
                sr.OnGesture += onGesture;
            }
        }

        /// <summary>
        /// Setting pause to true clears _playing, which makes onGesture drop swipes; the getter
        /// returns _playing directly.
        /// </summary>
        public bool pause
        {
            get { return _playing; }
            set
            { _playing = !value; }
        }

        public void PlaySad()
        {
            gameObject.GetComponent<Animator>().Play("cook_sad");
        }

        /// <summary>
        /// 手势滑动事件
        /// </summary>
		private void onGesture(SwipeGesture _ges)
        {
            // While paused, swipes are dropped, so no shot event is sent and no animation plays.
            if (!_playing)
                return;
            talteren.model.vo.ShootInfoStruct vo;
            vo = new talteren.model.vo.ShootInfoStruct();
            vo.direct = _ges.Move;
            vo.v = _ges.Velocity;
            dispatcher.Dispatch(ONSWIPGESTURE_EVENT, vo);
            // Integer Random.Range excludes its upper bound, so this picks "cook1" or "cook2".
            gameObject.GetComponent<Animator>().Play("cook"+UnityEngine.Random.Range(1, 3).ToString()); 
        }
    }
}
