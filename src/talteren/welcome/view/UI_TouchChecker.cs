/*
 * Receives pointer clicks on its GameObject through the event system and redispatches them as
 * POINTCLICK_EVENT with rawPointerPress, the object originally pressed, as data;
 * CenterAnimationView reads that object's name.
 */
using UnityEngine.EventSystems;
using strange.extensions.mediation.impl;
using UnityEngine;
using strange.extensions.mediation.api;

namespace talteren.welcome.view
{
	public class UI_TouchChecker:EventView,IPointerClickHandler
	{
	
		internal const string POINTCLICK_EVENT = "PointClick_Event";
		void Start ()
		{
		}
	
		void Update ()
		{
	
		}

		#region IPointerClickHandler implementation
		public void OnPointerClick (PointerEventData eventData)
		{
			Debug.Log ("PointerEventData>>"+eventData.rawPointerPress);

			dispatcher.Dispatch(POINTCLICK_EVENT,eventData.rawPointerPress);
		}
		#endregion
		
	}

}
