/*
 * Sends the pending bank and inventory mutations to the server in one POST and names the online
 * objects the answer should include. The options flatten each mutation into a table of index,
 * amount, type, description, object type and object key. The request is queued on the Server
 * singleton without a cache callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Core.Utils;
using Evrario;

namespace EvrarioRequests
{
    public static class PartialOnlineData
    {
        /// <summary>
        /// Sends the pending bank and inventory mutations and names the online objects the answer
        /// should carry.
        /// </summary>
        public class PartialOnlineDataOptions : BaseOptions
        {
            private List<MutationHistoryManager.Mutation> m_mutations;
            private string[] m_onlineObjects;

            public PartialOnlineDataOptions(List<MutationHistoryManager.Mutation> mutations, string[] onlineObjects)
            {
                m_mutations = mutations;
                m_onlineObjects = onlineObjects;
            }

            public override void UpdateArgs(Hashtable args)
            {
                ArrayList mutations = new ArrayList();
                // Mutations are sent in list order. An empty list sends an empty mutations array,
                // and a null list throws here.
                foreach (MutationHistoryManager.Mutation mutation in m_mutations)
                {
                    Hashtable entry = new Hashtable();
                    entry["index"] = mutation.mutationIndex;
                    entry["amount"] = mutation.amount;
                    entry["type"] = mutation.type;
                    entry["description"] = mutation.description;
                    // Only BANK maps to "bank"; every other object type is sent as "inventory".
                    entry["object_type"] = mutation.objectType == MutationHistoryManager.ObjectType.BANK ? "bank" : "inventory";
                    entry["object_key"] = mutation.objectKey;
                    mutations.Add(entry);
                }
                args["mutations"] = mutations;
                // The names are copied into a new ArrayList, so a null array makes the ArrayList
                // constructor throw.
                args["online_objects"] = new ArrayList(m_onlineObjects);
            }
        }

        public static void SendPartialOnlineData(PartialOnlineDataOptions options, Action<Hashtable> errorCallback, Action<ResponseObjectHandler> successCallback)
        {
            Request request = new Request
            {
                method = "POST",
                endpoint = "partial_online_data"
            };

            options.UpdateArgs(request.requestData.args);
            MonoSingleton<Server>.Instance.QueueRequest(request, options.requestGroupId, errorCallback, successCallback, null, options.cacheTimeOut);
        }
    }
}
