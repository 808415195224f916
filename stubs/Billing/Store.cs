// Stand-in for the app store's billing: the host fills the listing of prices; a purchase answers
// unpaid, and only a test's own call may make it answer paid.
using System;
using System.Collections.Generic;

namespace Billing
{
    public static class Store
    {
        static readonly Dictionary<string, string> prices = new Dictionary<string, string>();
        static bool answerPaid;

        public static void List(string productId, string price) => prices[productId] = price;

        public static string GetPrice(string productId) => prices.TryGetValue(productId, out string p) ? p : "";

        public static void Purchase(string productId, Action<bool> onResult)
        {
            UnityEngine.Debug.Log("Store: " + productId + (answerPaid ? " paid" : " not paid"));
            onResult(answerPaid);
        }

        /// <summary>For a test's own call only.</summary>
        public static void AnswerPaidForTest(bool paid) => answerPaid = paid;

        internal static void Reset()
        {
            prices.Clear();
            answerPaid = false;
        }
    }
}
