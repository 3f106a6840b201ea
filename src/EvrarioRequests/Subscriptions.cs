/*
 * Sends a subscription purchase as a POST to an endpoint built from the product id, queued on the
 * Server singleton with the caller's callbacks. SubscriptionOptions carries the store name,
 * transaction id and payload, fixed in its constructor, and writes them under the server's
 * argument names.
 */
using System;
using System.Collections;
using Core.Utils;
using Evrario;

namespace EvrarioRequests
{
    public static class Subscriptions
    {
        public class SubscriptionOptions : BaseOptions
        {
            private string m_store;
            private string m_transactionID;
            private string m_payload;

            public SubscriptionOptions(string store, string transactionID, string payload)
            {
                m_store = store;
                m_transactionID = transactionID;
                m_payload = payload;
            }

            public override void UpdateArgs(Hashtable args)
            {
                args["store"] = m_store;
                args["transaction_id"] = m_transactionID;
                args["payload"] = m_payload;
            }
        }

        public static void Purchase(SubscriptionOptions options, string productID, Action<Hashtable> errorCallback, Action<ResponseObjectHandler> successCallback, Action<ResponseObjectHandler> cacheCallback)
        {
            Request request = new Request
            {
                method = "POST",
                endpoint = "subscriptions/" + productID
            };

            options.UpdateArgs(request.requestData.args);
            MonoSingleton<Server>.Instance.QueueRequest(request, options.requestGroupId, errorCallback, successCallback, cacheCallback, options.cacheTimeOut);
        }
    }
}
