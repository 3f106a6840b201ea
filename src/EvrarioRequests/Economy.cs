/*
 * Builds economy requests for inventory reads and app store purchases and queues each one on the
 * Server singleton through one private helper. The helper turns on disk caching only for GET, so a
 * purchase is never cached to disk. The helper also passes the cache search criteria through
 * unchanged. AppStorePurchaseOptions carries the purchase details and writes them as request
 * arguments.
 */
using System;
using System.Collections;
using Core.Utils;
using Evrario;

namespace EvrarioRequests
{
    public static class Economy
    {
        /// <summary>
        /// Every value is fixed in the constructor. UpdateArgs copies the values under the server's
        /// argument names and overwrites any key of the same name already in the table.
        /// </summary>
        public class AppStorePurchaseOptions : BaseOptions
        {
            private string m_productCode;
            private string m_payload;
            private bool m_restore;
            private string m_localisedPrice;
            private string m_currencyCode;
            private string m_transactionID;

            public AppStorePurchaseOptions(string productDefinitionID, string payload, bool restore, string localisedPrice, string currencyCode, string transactionID)
            {
                m_productCode = productDefinitionID;
                m_payload = payload;
                m_restore = restore;
                m_localisedPrice = localisedPrice;
                m_currencyCode = currencyCode;
                m_transactionID = transactionID;
            }

            public override void UpdateArgs(Hashtable args)
            {
                args["product_code"] = m_productCode;
                args["payload"] = m_payload;
                // Stored as a bool, not as text.
                args["restore"] = m_restore;
                args["localised_price"] = m_localisedPrice;
                args["currency_code"] = m_currencyCode;
                args["transaction_id"] = m_transactionID;
            }
        }

        public static void GetInventory(BaseOptions options, CacheSearchCriteria cacheSearch, CacheSearchCriteria[] helperCacheSearch, Action<Hashtable> errorCallback, Action<ResponseObjectHandler> successCallback, Action<ResponseObjectHandler> cacheCallback)
        {
            Queue("GET", "economy/inventory", options, cacheSearch, helperCacheSearch, errorCallback, successCallback, cacheCallback);
        }

        public static void GetInventoryItems(BaseOptions options, CacheSearchCriteria cacheSearch, CacheSearchCriteria[] helperCacheSearch, Action<Hashtable> errorCallback, Action<ResponseObjectHandler> successCallback, Action<ResponseObjectHandler> cacheCallback)
        {
            Queue("GET", "economy/inventory_items", options, cacheSearch, helperCacheSearch, errorCallback, successCallback, cacheCallback);
        }

        public static void RequestAppStorePurchase(AppStorePurchaseOptions options, Action<Hashtable> errorCallback, Action<ResponseObjectHandler> successCallback)
        {
            // A purchase passes no cache search, helper searches or cache callback. Its arguments
            // come only from the purchase options.
            Queue("POST", "economy/purchase", options, null, null, errorCallback, successCallback, null);
        }

        private static void Queue(string method, string endpoint, BaseOptions options, CacheSearchCriteria cacheSearch, CacheSearchCriteria[] helperCacheSearch, Action<Hashtable> errorCallback, Action<ResponseObjectHandler> successCallback, Action<ResponseObjectHandler> cacheCallback)
        {
            Request request = new Request
            {
                method = method,
                endpoint = endpoint,
                cacheToDisk = method == "GET",
                hitCacheSearch = cacheSearch,
                helperCacheSearch = helperCacheSearch
            };

            // The options write into the request's argument table before the request is queued.
            // The request group and the cache age come from the same options object.
            options.UpdateArgs(request.requestData.args);
            MonoSingleton<Server>.Instance.QueueRequest(request, options.requestGroupId, errorCallback, successCallback, cacheCallback, options.cacheTimeOut);
        }
    }
}
