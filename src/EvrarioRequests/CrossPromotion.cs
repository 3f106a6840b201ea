/*
 * Queues a GET for cross-promotion data on the Server singleton and caches the answer to disk. The
 * options write the request arguments and supply the request group and the allowed age of a cached
 * answer.
 */
using System;
using System.Collections;
using Core.Utils;
using Evrario;

namespace EvrarioRequests
{
    public static class CrossPromotion
    {
        public static void RequestCrossPromotion(BaseOptions options, Action<Hashtable> errorCallback, Action<ResponseObjectHandler> successCallback, Action<ResponseObjectHandler> cacheCallback)
        {
            Request request = new Request
            {
                method = "GET",
                endpoint = "crosspromotion",
                cacheToDisk = true
            };

            options.UpdateArgs(request.requestData.args);
            MonoSingleton<Server>.Instance.QueueRequest(request, options.requestGroupId, errorCallback, successCallback, cacheCallback, options.cacheTimeOut);
        }
    }
}
