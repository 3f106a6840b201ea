/*
 * Sends store purchase and subscription requests and reports their outcome to one delegate. Each
 * request decodes the receipt JSON into a Hashtable and pulls out the Payload entry, plus the
 * Store entry for subscriptions. It then builds an options object and passes it to Economy or
 * Subscriptions with a fail callback and a success callback. Both kinds of request share the fail
 * callback; each callback logs and forwards the response or error table to the delegate given to
 * the constructor.
 */
using System.Collections;

using CodeStage.AntiCheat.Detectors;

using Core.Utils;
using Core.Debugging;

using UnityEngine;

using Evrario;
using Evrario.Definitions.Items;
using LanneVik;
using EvrarioRequests;

using IAPValidate;

namespace FenvaDex
{
    public class PurchaseServer : BaseServer
    {
        public interface IDelegate
        {
            void PurchaseSuccess(ResponseObjectHandler objHandler);
            
            void PurchaseFail(System.Collections.Hashtable errorTable);
        }

        private IDelegate         m_delegate;

        /// <summary>
        /// The delegate also serves as the base request behaviour; the "as" cast gives the base
        /// null when the delegate is not a RequestBaseBehaviour.
        /// </summary>
        public PurchaseServer(IDelegate myDelegate) : base(myDelegate as RequestBaseBehaviour)
        {
            m_delegate = myDelegate;
        }

        public void PurchaseAppStoreProduct(string productDefinitionID, string receipt, bool restore, string localisedPrice, string currencyCode)
        {
            string payload = string.Empty;
            string transactionID = string.Empty;

            // A missing Payload key leaves payload as an empty string.
            Hashtable receiptHolder = (Hashtable)JSON.JsonDecode(receipt);

            if (receiptHolder.ContainsKey("Payload"))
            {
                payload = (string)receiptHolder["Payload"];
            }

            // transactionID is never assigned here, so the options always carry an empty
            // transaction ID.
            Economy.AppStorePurchaseOptions purchaseOptions = new Economy.AppStorePurchaseOptions(productDefinitionID, payload, restore, localisedPrice, currencyCode, transactionID);

            Economy.RequestAppStorePurchase(purchaseOptions, PurchaseAppStoreProductFailCallback, PurchaseAppStoreProductSuccessCallback);
        }

        public void PurchaseAppStoreSubscription(string productID, string transactionID, string receipt)
        {
            string store = null;
            string payload = null;

            // A null receipt is allowed: store and payload then stay null and the request still
            // goes out.
            if (receipt != null)
            {
                Hashtable receiptHolder = (Hashtable)JSON.JsonDecode(receipt);

                if (receiptHolder.ContainsKey("Store"))
                {
                    store = (string)receiptHolder["Store"];
                }
                if (receiptHolder.ContainsKey("Payload"))
                {
                    payload = (string)receiptHolder["Payload"];
                }
            }

            Subscriptions.SubscriptionOptions subscriptionOptions = new Subscriptions.SubscriptionOptions(store, transactionID, payload);
            // The fail callback comes before the success callback, and the product fail handler is
            // reused for subscriptions.
            Subscriptions.Purchase(subscriptionOptions, productID, PurchaseAppStoreProductFailCallback, PurchaseAppStoreSubscriptionSuccessCallback, null);
        }

        private void PurchaseAppStoreSubscriptionSuccessCallback(ResponseObjectHandler objHandler)
        {
            Debugger.Log("PurchaseAppStoreSubscriptionSuccessCallback SUCCESS", Debugger.Severity.MESSAGE);
            m_delegate.PurchaseSuccess(objHandler);
        }

        private void PurchaseAppStoreProductSuccessCallback(ResponseObjectHandler objHandler)
        {
            Debugger.Log("PurchaseAppStoreProductSuccessCallback SUCCESS", Debugger.Severity.MESSAGE);
            m_delegate.PurchaseSuccess(objHandler);
        }

        private void PurchaseAppStoreProductFailCallback(Hashtable errorTable)
        {
            Debugger.Log("PurchaseAppStoreProductFailCallback FAIL", Debugger.Severity.MESSAGE);
            m_delegate.PurchaseFail(errorTable);
        }
    }
}
