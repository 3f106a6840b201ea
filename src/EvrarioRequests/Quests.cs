/*
 * Queues a GET for quests on the Server singleton and caches the answer to disk. The request
 * passes the main cache search and the helper searches through. QuestsOptions declares nothing
 * beyond BaseOptions, whose UpdateArgs adds no arguments. The request group and cache age come
 * from the options.
 */
using System;
using System.Collections;
using Core.Utils;
using Evrario;

namespace EvrarioRequests
{
    public static class Quests
    {
        public class QuestsOptions : BaseOptions
        {
        }

        public static void GetQuests(QuestsOptions options, CacheSearchCriteria cacheSearch, CacheSearchCriteria[] helperCacheSearch, Action<Hashtable> errorCallback, Action<ResponseObjectHandler> successCallback, Action<ResponseObjectHandler> cacheCallback)
        {
            Request request = new Request
            {
                method = "GET",
                endpoint = "quests",
                cacheToDisk = true,
                hitCacheSearch = cacheSearch,
                helperCacheSearch = helperCacheSearch
            };

            options.UpdateArgs(request.requestData.args);
            MonoSingleton<Server>.Instance.QueueRequest(request, options.requestGroupId, errorCallback, successCallback, cacheCallback, options.cacheTimeOut);
        }
    }
}
