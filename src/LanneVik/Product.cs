/*
 * Declares a purchasable product document that maps thirteen fields under snake_case keys, after
 * the base document's mappings. These include a nested ExtraData section that maps one integer
 * under reward_video_requirement.
 */
using System;
using System.Collections.Generic;
using Evrario;

namespace LanneVik
{
    /// <summary>
    /// Something the player can buy: its cost (currency → amount) and the inventory items it
    /// gives (item code → amount).
    /// </summary>
    [Serializable]
    public class Product : ServerObjectDocument
    {
        [Serializable]
        public class ExtraData : ServerObjectBase
        {
            public int rewardVideoRequirement;

            protected override void AddMappings()
            {
                AddMapping("reward_video_requirement", () => rewardVideoRequirement);
            }
        }

        public string code;
        public string name;
        public string clientID;
        public string productType;
        public string category;
        public int order;
        public bool consumable;
        public bool requiresStoreReceipt;
        public bool showInShop;
        public bool active;
        /// <summary>
        /// Both dictionaries and extraData start created rather than null. So ProductExtensions can
        /// read cost and inventoryItems before any values are mapped, getting an empty currency, a
        /// zero cost and no item codes.
        /// </summary>
        public Dictionary<string, int> cost = new Dictionary<string, int>();
        public Dictionary<string, int> inventoryItems = new Dictionary<string, int>();
        public ExtraData extraData = new ExtraData();

        protected override void AddMappings()
        {
            base.AddMappings();
            AddMapping("code", () => code);
            AddMapping("name", () => name);
            AddMapping("client_id", () => clientID);
            AddMapping("product_type", () => productType);
            AddMapping("category", () => category);
            AddMapping("order", () => order);
            AddMapping("consumable", () => consumable);
            AddMapping("requires_store_receipt", () => requiresStoreReceipt);
            AddMapping("show_in_shop", () => showInShop);
            AddMapping("active", () => active);
            AddMapping("cost", () => cost);
            AddMapping("inventory_items", () => inventoryItems);
            // The lambda reads the field each time the getter runs, so the mapping sees whatever
            // ExtraData instance the field then holds, not necessarily the one created at
            // construction.
            AddMapping("extra_data", () => extraData);
        }
    }
}
