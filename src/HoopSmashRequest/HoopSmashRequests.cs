/*
 * Static helpers that queue GET requests for levels and palettes on the project server. Each one
 * builds a request with disk caching and the caller's cache search criteria, then lets the options
 * add their arguments. It queues the request under the options' group ID and cache timeout.
 * Results arrive only through the error, success or cache callbacks.
 */
using System;
using System.Collections;
using UnityEngine;
using Evrario;
using Core.Utils;
using Core;
using Core.Localisation;
using Evrario.Market;
using Evrario.Data;
using EvrarioRequests;
using HoopSmashServerObject;

namespace HoopSmashRequest
{
    public static class LevelRequest
    {
        public static void GetLevels(BaseOptions options, CacheSearchCriteria cacheSearch, CacheSearchCriteria[] helperCacheSearch, Action<System.Collections.Hashtable> errorCallback, Action<ResponseObjectHandler> successCallback, Action<ResponseObjectHandler> cacheCallback)
        {
            Request request = new Request
            {
                method = "GET",
                endpoint = "hoopsmash/levels",
                cacheToDisk = true,
                hitCacheSearch = cacheSearch,
                helperCacheSearch = helperCacheSearch
            };

            // The options write their arguments into the request's argument table, which has to
            // happen before QueueRequest takes the request.
            options.UpdateArgs(request.requestData.args);
            string tempGroupId = options.requestGroupId;

            HoopSmashServer.Instance.QueueRequest(request, tempGroupId, errorCallback, successCallback, cacheCallback, options.cacheTimeOut);
        }
    }

    public static class PaletteRequest
    {
        public static void GetPalettes(BaseOptions options, CacheSearchCriteria cacheSearch, CacheSearchCriteria[] helperCacheSearch, Action<System.Collections.Hashtable> errorCallback, Action<ResponseObjectHandler> successCallback, Action<ResponseObjectHandler> cacheCallback)
        {
            Request request = new Request
            {
                method = "GET",
                endpoint = "hoopsmash/palettes",
                cacheToDisk = true,
                hitCacheSearch = cacheSearch,
                helperCacheSearch = helperCacheSearch
            };

            // Same flow as GetLevels; only the endpoint differs.
            options.UpdateArgs(request.requestData.args);
            string tempGroupId = options.requestGroupId;

            HoopSmashServer.Instance.QueueRequest(request, tempGroupId, errorCallback, successCallback, cacheCallback, options.cacheTimeOut);
        }
    }
}
