/*
 * Calls the view's init on register and counts WAN_CLICK_EVENT clicks for this mediator instance.
 */
using strange.extensions.mediation.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using talteren.main.events;

namespace talteren.welcome.view.mediator
{
	public class CenterAnimationMediator:EventMediator
	{
        private const int _max_click_times = 6;
        private int _click_times = 0;
		[Inject]
		public CenterAnimationView view{get;set;}

		public override void OnRegister ()
		{
			view.init ();
			view.dispatcher.AddListener (CenterAnimationView.WAN_CLICK_EVENT,onWanClicked);
		}
		private void onWanClicked(IEvent evt){
            // The check runs before the increment, so the seventh click dispatches
            // SHOW_EVALUATE_PAGE, and later clicks move the count past 6.
            if (_click_times == _max_click_times) {
                dispatcher.Dispatch(XMainEvent.SHOW_EVALUATE_PAGE);
            }
            _click_times++;
		}
	}
}
