using Core.Utils;
using LanneVik;

namespace Evrario.Market
{
    /// <summary>
    /// The inventory item catalogue and what the player owns of it.
    /// </summary>
    public class InventoryItemManager : MonoSingleton<InventoryItemManager>
    {
        public InventoryItem GetInventoryItem(string code)
        {
            return null;
        }

        public InventoryItem GetInventoryItemWithClientID(string clientID)
        {
            return null;
        }

        public bool GetPlayerOwnsInventoryItem(InventoryItem item)
        {
            return false;
        }

        public bool HasPurchasedProduct(Product product)
        {
            return false;
        }

        public void PurchaseInventoryItemsFromProduct(Product product)
        {
        }

        public void AddProductSideEffectsToPlayerInventory(Product product)
        {
        }

        public void RemoveProductSideEffectsFromPlayerInventory(Product product)
        {
        }
    }
}
