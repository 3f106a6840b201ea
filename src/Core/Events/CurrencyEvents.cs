/*
 * Broadcasts a new currency value to every static subscriber.
 */
using System;

namespace Core.Events
{
    public class CurrencyEvents
    {
        public static event Action<int> CurrencyUpdated;

        public static void SendEventCurrencyUpdate(int newValue)
        {
            // Skips raising when nobody has subscribed.
            if (CurrencyUpdated != null)
            {
                CurrencyUpdated(newValue);
            }
        }
    }
}
