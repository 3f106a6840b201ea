/*
 * Keeps the item catalogue and the player's inventory, and answers balance queries by adding up
 * three sources: the last inventory from the backend, temporary product side effects and pending
 * mutations from the mutation history. At Init it asks its InventoryServer for both the catalogue
 * and the inventory. The answers come back through the IDelegate methods, which also pass the bank
 * on to BankManager. A new-player event triggers a fresh inventory fetch, so the inventory follows
 * the current player.
 */
using System.Collections.Generic;
using Core.Events;
using Core.Utils;
using Evrario.Utils;
using FenvaDex;
using LanneVik;

namespace Evrario.Market
{
    /// <summary>
    /// The inventory item catalogue and what the player owns of it: the backend's inventory, the
    /// mutations not yet confirmed and the items of store purchases still waiting for the backend.
    /// </summary>
    public class InventoryItemManager : MonoSingleton<InventoryItemManager>, InventoryServer.IDelegate
    {
        private InventoryServer m_inventoryServer;
        private List<InventoryItem> m_items = new List<InventoryItem>();
        private Inventory m_inventory = new Inventory();
        private Dictionary<string, int> m_productSideEffects = new Dictionary<string, int>();

        protected override void Init()
        {
            MonoSingleton<MutationHistoryManager>.Instance.Touch();
            m_inventoryServer = new InventoryServer(this);
            m_inventoryServer.GetInventoryItems();
            m_inventoryServer.GetInventory();

            // Unsubscribed in OnDestroy, so the handler does not outlive the singleton.
            EvrarioEvents.NewPlayer += HandleNewPlayer;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            EvrarioEvents.NewPlayer -= HandleNewPlayer;
        }

        private void HandleNewPlayer(Player player)
        {
            m_inventoryServer.GetInventory();
        }

        public InventoryItem GetInventoryItem(string code)
        {
            // Find returns null when no item has the code, and the first match when codes repeat.
            return m_items.Find(item => item.code == code);
        }

        public InventoryItem GetInventoryItemWithClientID(string clientID)
        {
            return m_items.Find(item => item.clientID == clientID);
        }

        /// <summary>
        /// Owned or not; each item names its group and rarity.
        /// </summary>
        public List<InventoryItem> GetInventoryItemsOfCategory(string category)
        {
            // FindAll returns an empty list, never null, when nothing matches.
            return m_items.FindAll(item => item.category == category);
        }

        public List<InventoryItem> GetInventoryItemsOfRarity(string rarity)
        {
            return m_items.FindAll(item => item.rarity == rarity);
        }

        public int GetInventoryItemBalance(string code)
        {
            int balance;
            // TryGetValue leaves a missing code at 0 in each source; a backend count of 2, a side
            // effect of 1 and a pending mutation of -1 give 2.
            m_inventory.items.TryGetValue(code, out balance);
            int sideEffect;
            m_productSideEffects.TryGetValue(code, out sideEffect);
            return balance + sideEffect + MonoSingleton<MutationHistoryManager>.Instance.GetInventoryMutation(code);
        }

        public bool GetPlayerOwnsInventoryItem(InventoryItem item)
        {
            // A null item counts as not owned, and ownership means a positive summed balance, so a
            // pending removal can bring an owned item to zero.
            return item != null && GetInventoryItemBalance(item.code) > 0;
        }

        public bool HasPurchasedProduct(Product product)
        {
            // A product with no items counts as not purchased, even though the loop below would
            // let it through.
            if (product == null || product.inventoryItems.Count == 0)
            {
                return false;
            }

            // Every item code of the product needs a positive balance; a single code at zero or
            // below fails the whole check.
            foreach (string code in product.GetInventoryItemCodes())
            {
                if (GetInventoryItemBalance(code) <= 0)
                {
                    return false;
                }
            }
            return true;
        }

        public void PurchaseInventoryItemsFromProduct(Product product)
        {
            foreach (KeyValuePair<string, int> item in product.inventoryItems)
            {
                // Each item goes through the mutation history as a pending transaction, so
                // balances change at once, before the backend's answer.
                MonoSingleton<MutationHistoryManager>.Instance.DoInventoryTransaction(item.Key, item.Value);
            }
        }

        public void AddProductSideEffectsToPlayerInventory(Product product)
        {
            foreach (KeyValuePair<string, int> item in product.inventoryItems)
            {
                // This assigns rather than adds, so a code's side effect is replaced by the latest
                // product's amount.
                m_productSideEffects[item.Key] = item.Value;
            }
        }

        public void RemoveProductSideEffectsFromPlayerInventory(Product product)
        {
            foreach (string code in product.GetInventoryItemCodes())
            {
                // Removal is by code, so a side effect that another product set for the same code
                // is removed as well.
                m_productSideEffects.Remove(code);
            }
        }

        /// <summary>
        /// The backend's inventory, as fetched or as answered to the mutations sent.
        /// </summary>
        public void SetInventory(Inventory inventory, bool isServerTransaction)
        {
            // A null inventory keeps the old one and sends no fetched event.
            if (inventory != null)
            {
                m_inventory = inventory;
                InventoryEvents.SendInventoryFetchedEvent(isServerTransaction);
            }
        }

        #region InventoryServer.IDelegate

        public void InventorySuccess(ResponseObjectHandler responseObjectHandler)
        {
            MonoSingleton<BankManager>.Instance.SetBank(responseObjectHandler.GetHelperObject<Bank>());
            // With no hits the inventory passed on is null and stays as it was; the bank comes
            // from the first Bank helper, and SetBank ignores null.
            SetInventory(responseObjectHandler.GetNumHits() > 0 ? responseObjectHandler.GetHitFromIndex<Inventory>(0) : null, true);
        }

        public void InventoryCacheSuccess(ResponseObjectHandler responseObjectHandler)
        {
        }

        public void FailedInventory()
        {
        }

        public void SetInventoryItems(List<InventoryItem> inventoryitems, List<InventoryGroup> inventoryGroups, List<InventoryCategory> inventoryCategories, List<ItemRarity> itemRarities)
        {
            // Only the items are kept; the groups, categories and rarities are dropped here.
            m_items = inventoryitems;
        }

        public void FailedInventoryItems()
        {
        }

        #endregion
    }
}
