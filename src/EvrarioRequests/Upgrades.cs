/*
 * Queues a GET for upgrades on the Server singleton and caches the answer to disk. The caller's
 * cache search goes on the request as its hit search. The options give the arguments, the request
 * group and how old a cached answer may be.
 */
using System;
using System.Collections;
using Core.Utils;
using Evrario;

namespace EvrarioRequests
{
    public static class Upgrades
    {
        public static void GetUpgrades(BaseOptions options, CacheSearchCriteria cacheSearch, Action<Hashtable> errorCallback, Action<ResponseObjectHandler> successCallback, Action<ResponseObjectHandler> cacheCallback)
        {
            Request request = new Request
            {
                method = "GET",
                endpoint = "upgrades",
                cacheToDisk = true,
                hitCacheSearch = cacheSearch
            };

            options.UpdateArgs(request.requestData.args);
            MonoSingleton<Server>.Instance.QueueRequest(request, options.requestGroupId, errorCallback, successCallback, cacheCallback, options.cacheTimeOut);
        }
    }
}
