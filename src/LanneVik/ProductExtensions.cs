/*
 * Adds extension methods that read a Product's dictionaries. The currency and the amount both come
 * from the first entry that cost enumerates, and the item codes are inventoryItems' live key
 * collection.
 */
using System.Collections.Generic;

namespace LanneVik
{
    /// <summary>
    /// A product is priced in one currency: its first cost entry.
    /// </summary>
    public static class ProductExtensions
    {
        /// <summary>
        /// On an empty cost this gives string.Empty and GetCost gives 0; with one entry, gold → 50,
        /// they give gold and 50.
        /// </summary>
        public static string GetCostCurrency(this Product product)
        {
            foreach (KeyValuePair<string, int> cost in product.cost)
            {
                return cost.Key;
            }
            return string.Empty;
        }

        public static int GetCost(this Product product)
        {
            foreach (KeyValuePair<string, int> cost in product.cost)
            {
                return cost.Value;
            }
            return 0;
        }

        public static IEnumerable<string> GetInventoryItemCodes(this Product product)
        {
            return product.inventoryItems.Keys;
        }
    }
}
