/*
 * Requests the product list through EvrarioRequests.ProductRequests.GetProducts and passes each
 * outcome to a caller-supplied IDelegate. GetProducts sets up cache criteria for products and
 * their categories and tags the request with GetRequestGroup and the given cache timeout. The
 * three private callbacks log and forward the cached reply, the server reply or the failure.
 */
using Core.Debugging;
using Core.Utils;
using System.Collections;
using UnityEngine;

namespace FenvaDex
{
    public class ProductServer : BaseServer
    {         
        public interface IDelegate
        {
            void GetProductsCacheSuccess(Evrario.ResponseObjectHandler objHandler);

            void GetProductsSuccess(Evrario.ResponseObjectHandler objHandler);

            void GetProductsFail();
        }

        private IDelegate m_delegate;

        /// <summary>
        /// As in InventoryServer, 'as' hands the base null if the delegate is not a
        /// RequestBaseBehaviour. m_delegate keeps the interface for the callbacks.
        /// </summary>
        public ProductServer(IDelegate myDelegate) : base(myDelegate as RequestBaseBehaviour) 
        {
            m_delegate = myDelegate;
        }

        public void GetProducts(int cacheTime = 0)
        {
            var cacheDataCritera = new Evrario.CacheSearchCriteria();
            cacheDataCritera.type = typeof(LanneVik.Product); //-- cache the parent product objects
            cacheDataCritera.includeInServerResponse = false;

            //-- help objects to cache
            var helperObjectsToExtractFromCache = new Evrario.CacheSearchCriteria[1];
            // ProductCategory is the only helper type listed with the product criteria; any other
            // helper type would need another entry in this array.
            helperObjectsToExtractFromCache[0] = new Evrario.CacheSearchCriteria();
            helperObjectsToExtractFromCache[0].type = typeof(LanneVik.ProductCategory);

            var myOptions = new EvrarioRequests.ProductRequests.GetProductsOptions();
            myOptions.requestGroupId = GetRequestGroup();
            myOptions.cacheTimeOut = cacheTime;
            // Failure comes first, then success, then cache success. Unlike GetInventoryItems,
            // cached and server replies reach different delegate methods.
            EvrarioRequests.ProductRequests.GetProducts(myOptions, cacheDataCritera, helperObjectsToExtractFromCache, GetProductsFailCallback, GetProductsSuccessCallback, GetProductsCacheSuccessCallback);
        }

        private void GetProductsCacheSuccessCallback(Evrario.ResponseObjectHandler objHandler)
        {
            Debugger.Log("GetProductsCacheSuccessCallback", Debugger.Severity.MESSAGE, Debugger.IMPORTANCE.LOW);
            m_delegate.GetProductsCacheSuccess(objHandler);
        }

        private void GetProductsSuccessCallback(Evrario.ResponseObjectHandler objHandler)
        {
            Debugger.Log("GetProductsSuccessCallback", Debugger.Severity.MESSAGE, Debugger.IMPORTANCE.LOW);
            m_delegate.GetProductsSuccess(objHandler);
        }

        private void GetProductsFailCallback(System.Collections.Hashtable errorTable)
        {
            Debugger.Log("GetProductsFailCallback", Debugger.Severity.MESSAGE, Debugger.IMPORTANCE.LOW);
            m_delegate.GetProductsFail();
        }
    }
}
