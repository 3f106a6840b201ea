/*
 * Queues a GET for the game settings on the Server singleton and caches the answer to disk. The
 * options supply the request arguments, the request group and how old a cached answer may be. The
 * three callbacks go to the server unchanged.
 */
using System;
using System.Collections;
using Core.Utils;
using Evrario;

namespace EvrarioRequests
{
    public static class GameSettings
    {
        public static void RequestGameSettings(BaseOptions options, Action<Hashtable> errorCallback, Action<ResponseObjectHandler> successCallback, Action<ResponseObjectHandler> cacheCallback)
        {
            Request request = new Request
            {
                method = "GET",
                endpoint = "game/settings",
                cacheToDisk = true
            };

            options.UpdateArgs(request.requestData.args);
            MonoSingleton<Server>.Instance.QueueRequest(request, options.requestGroupId, errorCallback, successCallback, cacheCallback, options.cacheTimeOut);
        }
    }
}
