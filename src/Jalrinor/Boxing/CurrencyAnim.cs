/*
 * Reports currency won through the event manager. Callers post a CurrencyAnimEvent, and each
 * registered CurrencyAnim logs the amount and the anchor it came from.
 */
using Jalrinor.Events;
using UnityEngine;

namespace Jalrinor.Boxing
{
    /// <summary>
    /// Shows currency won flying from an anchor to the counter.
    /// </summary>
    public class CurrencyAnim : MonoBehaviour
    {
        public class CurrencyAnimEvent : IEvent
        {
            public UIAnchor anchor;
            public string currency;
            public int currencyCount;

            public static void Post(Jalrinor.UI.UIEvent uiEvent, string currency, int count)
            {
                CurrencyAnimEvent currencyAnimEvent = new CurrencyAnimEvent();
                // A null event, or one without a UIAnchor, leaves anchor null, which is logged as
                // coming from the screen.
                currencyAnimEvent.anchor = uiEvent == null ? null : uiEvent.GetComponent<UIAnchor>();
                currencyAnimEvent.currency = currency;
                currencyAnimEvent.currencyCount = count;
                EventManager.GetInstance().Post<CurrencyAnimEvent>(currencyAnimEvent);
            }
        }

        void Start()
        {
            EventManager.GetInstance().Register<CurrencyAnimEvent>(OnCurrencyAnim);
        }

        void OnDestroy()
        {
            // This pairs with the Register in Start, so the manager stops calling this handler
            // once the component is destroyed.
            EventManager.GetInstance().Unregister<CurrencyAnimEvent>(OnCurrencyAnim);
        }

        private void OnCurrencyAnim(CurrencyAnimEvent e)
        {
            Debug.Log("+" + e.currencyCount + " " + e.currency + " from " + (e.anchor == null ? "the screen" : e.anchor.name));
        }
    }
}
