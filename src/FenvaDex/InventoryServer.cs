/*
 * Fetches inventory data through EvrarioRequests.Economy and hands the results to a
 * caller-supplied IDelegate. GetInventory forwards the raw response handlers and keeps the
 * cache-success and success replies on separate delegate methods. GetInventoryItems unpacks its
 * response into typed lists of items, groups, categories and rarities before calling
 * SetInventoryItems. Each request carries the group from GetRequestGroup and a caller-chosen cache
 * timeout, and each failure is logged and reported through its own delegate method.
 */
using Core.Debugging;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Core.Utils;

namespace FenvaDex
{
    public class InventoryServer : BaseServer
    {
        /// <summary>
        /// InventorySuccess and InventoryCacheSuccess receive GetInventory's raw handler and
        /// FailedInventory its failure. SetInventoryItems receives the unpacked lists for
        /// GetInventoryItems and FailedInventoryItems that request's failure.
        /// </summary>
        public interface IDelegate
        {
            void InventorySuccess(Evrario.ResponseObjectHandler responseObjectHandler);

            void InventoryCacheSuccess(Evrario.ResponseObjectHandler responseObjectHandler);

            void FailedInventory();

            void SetInventoryItems(List<LanneVik.InventoryItem> inventoryitems, List<LanneVik.InventoryGroup> inventoryGroups, List<LanneVik.InventoryCategory> inventoryCategories, List<LanneVik.ItemRarity> itemRarities);

            void FailedInventoryItems();
        }

        private IDelegate m_delegate;

        /// <summary>
        /// The same object goes to the base as a RequestBaseBehaviour via 'as', which gives the
        /// base null when the delegate is not one. m_delegate keeps the interface reference used by
        /// the callbacks.
        /// </summary>
        public InventoryServer(IDelegate myDelegate) : base(myDelegate as RequestBaseBehaviour)
        {
            m_delegate = myDelegate;
        }

        public void GetInventory(int cacheTime = 0)
        {
            Evrario.CacheSearchCriteria cacheDataCritera = new Evrario.CacheSearchCriteria();
            cacheDataCritera.type = typeof(LanneVik.Inventory);
            // Only the main criteria opt out of inclusion in the server response; the helper
            // criteria below keep their defaults.
            cacheDataCritera.includeInServerResponse = false; 

            //helper objects
            Evrario.CacheSearchCriteria[] helperObjectsToExtractFromCache = {
                new Evrario.CacheSearchCriteria()
            };
            helperObjectsToExtractFromCache[0].type = typeof(LanneVik.Inventory); 

            EvrarioRequests.BaseOptions options = new EvrarioRequests.BaseOptions();
            options.requestGroupId = GetRequestGroup();
            options.cacheTimeOut = cacheTime;
            // Argument order is failure, success, then cache success, matching the three private
            // callbacks below.
            EvrarioRequests.Economy.GetInventory(options, cacheDataCritera, helperObjectsToExtractFromCache, InventoryFailCallback, InventorySuccessCallback, InventoryCacheSuccessCallback);
        }

        public void GetInventoryItems(int cacheTime = 0)
        {
            Evrario.CacheSearchCriteria cacheDataCritera = new Evrario.CacheSearchCriteria();
            cacheDataCritera.type = typeof(LanneVik.InventoryItem);
            cacheDataCritera.includeInServerResponse = false;

            //helper objects
            Evrario.CacheSearchCriteria[] helperObjectsToExtractFromCache = new Evrario.CacheSearchCriteria[3];
            // These three helper types are the ones InventoryItemsSuccessCallback reads back with
            // GetHelperObjects, so adding a helper list means changing both places.
            helperObjectsToExtractFromCache[0] = new Evrario.CacheSearchCriteria();
            helperObjectsToExtractFromCache[0].type = typeof(LanneVik.InventoryGroup);
            helperObjectsToExtractFromCache[1] = new Evrario.CacheSearchCriteria();
            helperObjectsToExtractFromCache[1].type = typeof(LanneVik.InventoryCategory);
            helperObjectsToExtractFromCache[2] = new Evrario.CacheSearchCriteria();
            helperObjectsToExtractFromCache[2].type = typeof(LanneVik.ItemRarity);

            EvrarioRequests.BaseOptions options = new EvrarioRequests.BaseOptions();
            options.requestGroupId = GetRequestGroup();
            options.cacheTimeOut = cacheTime;
            // The same callback fills both success slots, so a cached reply and a server reply are
            // unpacked the same way and both end in SetInventoryItems.
            EvrarioRequests.Economy.GetInventoryItems(options, cacheDataCritera, helperObjectsToExtractFromCache, InventoryItemsFailCallback, InventoryItemsSuccessCallback, InventoryItemsSuccessCallback);
        }

        private void InventoryCacheSuccessCallback(Evrario.ResponseObjectHandler objHandler)
        {
            m_delegate.InventoryCacheSuccess(objHandler);
        }

        private void InventorySuccessCallback(Evrario.ResponseObjectHandler objHandler)
        {
            m_delegate.InventorySuccess(objHandler);
        }

        private void InventoryFailCallback(System.Collections.Hashtable errorTable)
        {
            Debugger.Log("InventoryFailCallback", Debugger.Severity.MESSAGE, Debugger.IMPORTANCE.LOW);
            m_delegate.FailedInventory();
        }

        private void InventoryItemsSuccessCallback(Evrario.ResponseObjectHandler objHandler)
        {
            List<LanneVik.InventoryItem> items = new List<LanneVik.InventoryItem>();
            // Copies each hit by index from 0 to GetNumHits minus one, so 3 hits give a 3-item
            // list in index order. With zero hits the delegate gets an empty item list.
            int nWeapons = objHandler.GetNumHits();
            for (int i = 0; i < nWeapons; i++)
            {
                LanneVik.InventoryItem iWeapons = objHandler.GetHitFromIndex<LanneVik.InventoryItem>(i);
                items.Add(iWeapons);
            }

            List<LanneVik.InventoryGroup> inventoryGroups = objHandler.GetHelperObjects<LanneVik.InventoryGroup>();
            List<LanneVik.InventoryCategory> inventoryCategories = objHandler.GetHelperObjects<LanneVik.InventoryCategory>();
            List<LanneVik.ItemRarity> itemRarities = objHandler.GetHelperObjects<LanneVik.ItemRarity>();

            m_delegate.SetInventoryItems(items, inventoryGroups, inventoryCategories, itemRarities);
        }

        private void InventoryItemsFailCallback(System.Collections.Hashtable errorTable)
        {
            Debugger.Log("InventoryItemsFailCallback", Debugger.Severity.MESSAGE, Debugger.IMPORTANCE.LOW);
            m_delegate.FailedInventoryItems();
        }
    }
}
