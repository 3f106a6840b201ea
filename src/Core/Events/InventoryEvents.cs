/*
 * Announces through a static event that the inventory was fetched, and whether by a server
 * transaction; without subscribers nothing runs.
 */
using System;

namespace Core.Events
{
    public class InventoryEvents
    {
        public static event Action<bool> InventoryFetched;

        public static void SendInventoryFetchedEvent(bool isServerTransaction)
        {
            if (InventoryFetched != null)
            {
                InventoryFetched(isServerTransaction);
            }
        }
    }
}
