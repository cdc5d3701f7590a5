/*
 * Relays UI input from a panel. At Start, each direct child with a Button is wired to dispatch
 * BUTTONCLICK_EVENT with that child's GameObject. A pointer click on the panel dispatches
 * POINTCLICK_EVENT with the object first pressed. Pointer-down and select only log.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using talteren.game.events;

namespace talteren.game.view
{
    public class XPanelTouchCheck : EventView, IPointerClickHandler, IPointerDownHandler, ISelectHandler
    {
        internal const string POINTCLICK_EVENT = "PointClick_Event";

        internal const string BUTTONCLICK_EVENT = "ButtonClick_Event";

        private void Start()
        {
            // Only direct children that exist at Start are wired; buttons added later send
            // nothing.
            int count = transform.childCount;
            for (int i = 0; i < count; i++)
            {
                var child = transform.GetChild(i);
                if (child.gameObject.GetComponent<Button>())
                {
                    // child is declared inside the loop, so each listener captures its own button.
                    child.gameObject.GetComponent<Button>().onClick.AddListener(() => OnBtnClick(child.gameObject));
                }
            }
        }
        public void OnBtnClick(GameObject btn)
        {

            dispatcher.Dispatch(BUTTONCLICK_EVENT, btn);
        }
        public void OnPointerClick(PointerEventData eventData)
        {
            Debug.Log("PointerEventData>>" + eventData.rawPointerPress);
            dispatcher.Dispatch(POINTCLICK_EVENT, eventData.rawPointerPress);
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            Debug.Log("OnPointerDown>>" + eventData.rawPointerPress);
        }
        public void OnSelect(BaseEventData eventData)
        {
            Debug.Log("OnSelect>>" + eventData.selectedObject);
        }

        void Update()
        {

        }
    }
}
