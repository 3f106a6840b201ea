// Stand-in for the app store's billing SDK: it lists the products it is asked about and answers every purchase unpaid, unless a test's own call sets Pays.
using System;
using System.Collections.Generic;

namespace AppStore
{
    public static class Billing
    {
        /// <summary>
        /// False unless a test sets it; then purchases are paid with a receipt.
        /// </summary>
        public static bool Pays { get; set; }

        public static List<string> FetchProducts(List<string> productIDs)
        {
            return new List<string>(productIDs);
        }

        public static void Purchase(string productID, Action<string> paid, Action failed)
        {
            if (Pays)
            {
                paid("{\"Store\": \"AppStore\", \"Payload\": \"receipt-" + productID + "\"}");
            }
            else
            {
                failed();
            }
        }
    }
}
