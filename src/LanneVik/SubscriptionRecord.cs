/*
 * Declares a subscription record document holding an array of nested Subscription entries, each
 * mapping a product code under product_code. The record maps the array, which starts empty rather
 * than null, under subscriptions.
 */
using System;
using Evrario;

namespace LanneVik
{
    [Serializable]
    public class SubscriptionRecord : ServerObjectDocument
    {
        [Serializable]
        public class Subscription : ServerObjectBase
        {
            public string productCode;

            protected override void AddMappings()
            {
                AddMapping("product_code", () => productCode);
            }
        }

        public Subscription[] subscriptions = new Subscription[0];

        protected override void AddMappings()
        {
            base.AddMappings();
            AddMapping("subscriptions", () => subscriptions);
        }
    }
}
