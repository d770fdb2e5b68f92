/*
 * Shared helpers for analytics: the seconds left on the limited offer, and the logging of currency
 * spent, which BucksPayment calls after each purchase.
 */
using System;
using Jalrinor.Boxing.Stores;
using Jalrinor.Feedback;

namespace Jalrinor.Boxing
{
    public class FlurryLoggerUtils
    {
        private static FlurryLoggerUtils instance;

        /// <summary>
        /// What sent the player to a store last.
        /// </summary>
        public static string buyType;

        public bool play_first;

        public static FlurryLoggerUtils GetInstance()
        {
            if (instance == null)
            {
                instance = new FlurryLoggerUtils();
            }
            return instance;
        }

        /// <summary>
        /// The limited offer's seconds left.
        /// </summary>
        public int LimitedTimeLeft()
        {
            // The result is truncated and floored at zero: 90.7 s left gives 90, and an offer
            // already over gives 0.
            return (int)Math.Max(0, (LTOffer.Get().ends - DateTime.Now).TotalSeconds);
        }

        public void Consume(string currency, int count, string item)
        {
            FlurryLogger.Currency_Consume(currency, count, item);
        }
    }
}
