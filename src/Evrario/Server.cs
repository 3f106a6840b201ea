using System;
using System.Collections;
using Core.Debugging;
using Core.Utils;
using LanneVik;
using UnityEngine;

namespace Evrario
{
    /// <summary>
    /// The game's connection to its backend. Each project derives its own server
    /// (HoopSmashServer) to register its server objects.
    /// </summary>
    public class Server : MonoSingleton<Server>
    {
        protected AuthDetails AuthDetails { get; set; }

        /// <summary>
        /// True while the device has no network.
        /// </summary>
        public bool NetworkLoss
        {
            get { return UnityEngine.Application.internetReachability == NetworkReachability.NotReachable; }
        }

        protected override void Init()
        {
            if (!IsProjectVersion())
            {
                Debugger.Log("Server: the project's own server is not in use", Debugger.Severity.MESSAGE);
            }

            RegisterServerObjects();
            NewAuthPlayer();
        }

        protected virtual bool IsProjectVersion()
        {
            return false;
        }

        /// <summary>
        /// Registers the type names of the shared server objects; a project adds its own after
        /// calling this.
        /// </summary>
        public virtual void RegisterServerObjects()
        {
            ServerObjectFactory.RegisterType<LanneVik.GameSettings>("game");
            ServerObjectFactory.RegisterType<Player>("player");
            ServerObjectFactory.RegisterType<Bank>("bank");
            ServerObjectFactory.RegisterType<Product>("product");
            ServerObjectFactory.RegisterType<ProductCategory>("product_category");
            ServerObjectFactory.RegisterType<Inventory>("inventory");
            ServerObjectFactory.RegisterType<InventoryItem>("inventory_item");
            ServerObjectFactory.RegisterType<InventoryGroup>("inventory_group");
            ServerObjectFactory.RegisterType<InventoryCategory>("inventory_category");
            ServerObjectFactory.RegisterType<ItemRarity>("item_rarity");
            ServerObjectFactory.RegisterType<Purchase>("purchase");
            ServerObjectFactory.RegisterType<SubscriptionRecord>("subscription_record");
            ServerObjectFactory.RegisterType<MutationHistoryData>("mutation_history");
            ServerObjectFactory.RegisterType<Quest>("quest");
            ServerObjectFactory.RegisterType<QuestOrder>("quest_order");
            ServerObjectFactory.RegisterType<CrossPromotionAd>("cross_promotion_ad");
            ServerObjectFactory.RegisterType<CrossPromotionLocationInfo>("cross_promotion_location");
            ServerObjectFactory.RegisterType<GDPRConsentRecord>("gdpr_consent_record");
            ServerObjectFactory.RegisterType<PostcardData>("postcard");
            ServerObjectFactory.RegisterType<EvrarioUpgrade>("upgrade");
        }

        protected virtual void NewAuthPlayer()
        {
            AuthDetails = new AuthDetails();
        }

        protected virtual void ProcessUpdateAvailable()
        {
        }

        public void QueueRequest(Request request, string requestGroupId, Action<Hashtable> errorCallback, Action<ResponseObjectHandler> successCallback, Action<ResponseObjectHandler> cacheCallback, int cacheTimeOut)
        {
        }

        public void WriteOutCache(bool immediate = false)
        {
        }
    }
}
