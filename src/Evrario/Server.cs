/*
 * Runs the backend connection. At Init it loads the on-disk answer cache, registers the server
 * object types and asks for a new player if none is saved. QueueRequest puts requests in per-group
 * queues, and each Update sends the next one of any group not marked in m_groupsInProgress. Send
 * builds a JSON POST carrying the player, game, client version and arguments. HandleAnswer records
 * connection loss, turns failures into error tables, stores cacheable answers and calls the
 * success callback with a ResponseObjectHandler. Changed cache entries are written to the data
 * folder by the next Update.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Core.Debugging;
using Core.Utils;
using Evrario.Utils;
using LanneVik;
using UnityEngine;

namespace Evrario
{
    /// <summary>
    /// The game's connection to its backend. Each project derives its own server
    /// (HoopSmashServer) to register its server objects.
    /// Requests of one group are sent one after another; different groups run side by side.
    /// </summary>
    public class Server : MonoSingleton<Server>
    {
        /// <summary>
        /// Resources path of the ServerSettings asset that gives the base URL; it is loaded on
        /// every Send.
        /// </summary>
        private const string SETTINGS_PATH = "Settings/Server";
        private const string CACHE_FILE_NAME = "server_cache.json";
        /// <summary>
        /// Keys of one cache entry: the time it was stored, in epoch milliseconds, and the decoded
        /// answer.
        /// </summary>
        private const string CACHE_TIME = "time";
        private const string CACHE_RESPONSE = "response";

        /// <summary>
        /// A request together with its callbacks; cacheKey is set in Send and used when the answer
        /// arrives.
        /// </summary>
        private class QueuedRequest
        {
            public Request request;
            public Action<Hashtable> errorCallback;
            public Action<ResponseObjectHandler> successCallback;
            public string cacheKey;
        }

        /// <summary>
        /// Maps a group id to its waiting requests; the default group is the empty string, because
        /// null cannot be a dictionary key.
        /// </summary>
        private Dictionary<string, Queue<QueuedRequest>> m_groups = new Dictionary<string, Queue<QueuedRequest>>();
        /// <summary>
        /// Groups with a request still on the wire: a group is added in Send and removed in the
        /// answer callback before HandleAnswer runs, so a request a callback queues to the same
        /// group goes out on a later Update.
        /// </summary>
        private HashSet<string> m_groupsInProgress = new HashSet<string>();
        /// <summary>
        /// Maps a cache key to an entry holding CACHE_TIME and CACHE_RESPONSE; ReadCache leaves it
        /// non-null.
        /// </summary>
        private Hashtable m_cache;
        /// <summary>
        /// Set by a deferred WriteOutCache, so Update writes the file once however many answers
        /// arrived that frame.
        /// </summary>
        private bool m_cacheDirty;
        private bool m_connectionFailed;
        /// <summary>
        /// Lets ProcessUpdateAvailable run at most once for this object.
        /// </summary>
        private bool m_updateAvailableProcessed;

        protected AuthDetails AuthDetails { get; set; }

        /// <summary>
        /// True while the device has no network or the backend could not be reached; cleared when
        /// a request gets an answer.
        /// </summary>
        public bool NetworkLoss
        {
            get { return m_connectionFailed || UnityEngine.Application.internetReachability == NetworkReachability.NotReachable; }
        }

        protected override void Init()
        {
            // IsProjectVersion returns false here, so only a derived server that overrides it
            // skips the log message.
            if (!IsProjectVersion())
            {
                Debugger.Log("Server: the project's own server is not in use", Debugger.Severity.MESSAGE);
            }

            // The cache is read before any request can be queued, because QueueRequest indexes
            // m_cache; the types are registered before any answer can be parsed.
            ReadCache();
            RegisterServerObjects();
            NewAuthPlayer();
        }

        protected virtual bool IsProjectVersion()
        {
            return false;
        }

        /// <summary>
        /// Registers the type names of the shared server objects; a project adds its own after
        /// calling this.
        /// </summary>
        public virtual void RegisterServerObjects()
        {
            // Each name is matched against a document's "type" value in ResponseObjectHandler;
            // documents of a type not listed here are left out.
            ServerObjectFactory.RegisterType<LanneVik.GameSettings>("game");
            ServerObjectFactory.RegisterType<Player>("player");
            ServerObjectFactory.RegisterType<Bank>("bank");
            ServerObjectFactory.RegisterType<Product>("product");
            ServerObjectFactory.RegisterType<ProductCategory>("product_category");
            ServerObjectFactory.RegisterType<Inventory>("inventory");
            ServerObjectFactory.RegisterType<InventoryItem>("inventory_item");
            ServerObjectFactory.RegisterType<InventoryGroup>("inventory_group");
            ServerObjectFactory.RegisterType<InventoryCategory>("inventory_category");
            ServerObjectFactory.RegisterType<ItemRarity>("item_rarity");
            ServerObjectFactory.RegisterType<Purchase>("purchase");
            ServerObjectFactory.RegisterType<SubscriptionRecord>("subscription_record");
            ServerObjectFactory.RegisterType<MutationHistoryData>("mutation_history");
            ServerObjectFactory.RegisterType<Quest>("quest");
            ServerObjectFactory.RegisterType<QuestOrder>("quest_order");
            ServerObjectFactory.RegisterType<CrossPromotionAd>("cross_promotion_ad");
            ServerObjectFactory.RegisterType<CrossPromotionLocationInfo>("cross_promotion_location");
            ServerObjectFactory.RegisterType<GDPRConsentRecord>("gdpr_consent_record");
            ServerObjectFactory.RegisterType<PostcardData>("postcard");
            ServerObjectFactory.RegisterType<EvrarioUpgrade>("upgrade");
        }

        /// <summary>
        /// Asks the backend for a new player when none is saved. The request goes out on the next
        /// frame, so a project may still change the AuthDetails after this call.
        /// </summary>
        protected virtual void NewAuthPlayer()
        {
            // A new AuthDetails is made on every call, so values set on an earlier one are lost.
            AuthDetails = new AuthDetails();

            if (!MonoSingleton<PlayerHandler>.Instance.HasAuthPlayer())
            {
                Request request = new Request
                {
                    method = "POST",
                    endpoint = "player/new"
                };
                // Goes in the default group with no cache callback; the success handler stores the
                // player and announces it.
                QueueRequest(request, null, HandleNewPlayerFail, HandleNewPlayerSuccess, null, 0);
            }
        }

        protected virtual void ProcessUpdateAvailable()
        {
        }

        /// <summary>
        /// Queues the request in its group (null is the default group). With a cache callback, a
        /// cached answer younger than cacheTimeOut milliseconds answers at once, before the live one.
        /// Without network the error callback gets code 0 at once.
        /// </summary>
        public void QueueRequest(Request request, string requestGroupId, Action<Hashtable> errorCallback, Action<ResponseObjectHandler> successCallback, Action<ResponseObjectHandler> cacheCallback, int cacheTimeOut)
        {
            QueuedRequest queued = new QueuedRequest
            {
                request = request,
                errorCallback = errorCallback,
                successCallback = successCallback
            };

            // The cache is only checked when the request allows disk caching and a cache callback
            // is given, and the live request is still queued afterwards; with cacheTimeOut 60000,
            // an entry stored 45000 ms ago answers from cache and one stored 70000 ms ago does
            // not.
            if (request.cacheToDisk && cacheCallback != null)
            {
                Hashtable entry = m_cache[GetCacheKey(request)] as Hashtable;
                if (entry != null && Date.GetEpochTimeMills() - Convert.ToInt64(entry[CACHE_TIME]) < cacheTimeOut)
                {
                    cacheCallback(new ResponseObjectHandler((Hashtable)entry[CACHE_RESPONSE]));
                }
            }

            // The error fires before QueueRequest returns, and the request is dropped instead of
            // queued.
            if (UnityEngine.Application.internetReachability == NetworkReachability.NotReachable)
            {
                CallError(queued, MakeError(0, "No network"));
                return;
            }

            // A null id and an empty id share the same default queue.
            string group = requestGroupId ?? string.Empty;
            if (!m_groups.ContainsKey(group))
            {
                m_groups[group] = new Queue<QueuedRequest>();
            }
            m_groups[group].Enqueue(queued);
        }

        /// <summary>
        /// Writes the cached answers to the data folder, now or on the next frame.
        /// </summary>
        public void WriteOutCache(bool immediate = false)
        {
            // A deferred call only sets the flag; an immediate call clears it and replaces the
            // file with the whole cache encoded as JSON.
            m_cacheDirty = !immediate;
            if (immediate)
            {
                File.WriteAllText(GetCachePath(), JSON.JsonEncode(m_cache));
            }
        }

        /// <summary>
        /// Sends the first waiting request of every group that has none in progress.
        /// </summary>
        protected override void Update()
        {
            base.Update();

            if (m_cacheDirty)
            {
                // The write happens before any sending, so answers cached on the last frame reach
                // disk now.
                WriteOutCache(true);
            }

            // A callback may queue more requests, so the groups are walked from a copy.
            foreach (string group in new List<string>(m_groups.Keys))
            {
                // A group with a request in flight is skipped, so each Update sends at most one
                // request per group.
                if (m_groups[group].Count > 0 && !m_groupsInProgress.Contains(group))
                {
                    Send(group, m_groups[group].Dequeue());
                }
            }
        }

        private void Send(string group, QueuedRequest queued)
        {
            // Checked again because the network can drop between queueing and sending; the request
            // is then dropped with code 0.
            if (UnityEngine.Application.internetReachability == NetworkReachability.NotReachable)
            {
                CallError(queued, MakeError(0, "No network"));
                return;
            }

            // The answer is cached for the player it was asked for.
            queued.cacheKey = GetCacheKey(queued.request);

            Hashtable body = new Hashtable();
            body["method"] = queued.request.method;
            // The player id is read at send time, so a request carries whatever id PlayerHandler
            // holds when it goes out.
            body["player_id"] = MonoSingleton<PlayerHandler>.Instance.GetPlayerID();
            body["game_id"] = AuthDetails.authGameId;
            body["client_version"] = Utils_Project.EmbededVersion.Version;
            body["args"] = queued.request.requestData.args;

            string url = Resources.Load<ServerSettings>(SETTINGS_PATH).url + "/" + queued.request.endpoint;
            // The HTTP verb is always POST; the request's own method travels in the body.
            HTTP.Request httpRequest = new HTTP.Request("POST", url, JSON.JsonEncode(body));
            httpRequest.SetHeader("Content-Type", "application/json");

            // The group is marked busy just before sending and freed in the callback before
            // HandleAnswer, so a failed request still lets the next one in its group go out.
            m_groupsInProgress.Add(group);
            httpRequest.Send(answered =>
            {
                m_groupsInProgress.Remove(group);
                HandleAnswer(queued, answered);
            });
        }

        private void HandleAnswer(QueuedRequest queued, HTTP.Request answered)
        {
            // No response means the backend was not reached; m_connectionFailed keeps NetworkLoss
            // true until some answer arrives.
            if (answered.response == null)
            {
                m_connectionFailed = true;
                Debugger.Log("Server: " + queued.request.endpoint + " unreachable: " + answered.exception.Message, Debugger.Severity.WARNING);
                CallError(queued, MakeError(0, answered.exception.Message));
                return;
            }

            // Any answer, even one with an error status, counts as reaching the backend.
            m_connectionFailed = false;
            Hashtable decoded = JSON.JsonDecode(answered.response.Text) as Hashtable;

            // A status outside 200 to 299, or a body that is not a JSON object, is an error; a
            // decoded error body goes to the callback as it is, otherwise a status of 503 with
            // plain text gives code 503 and that text as the message.
            if (answered.response.status < 200 || answered.response.status >= 300 || decoded == null)
            {
                Debugger.Log("Server: " + queued.request.endpoint + " answered " + answered.response.status, Debugger.Severity.WARNING);
                CallError(queued, decoded ?? MakeError(answered.response.status, answered.response.Text));
                return;
            }

            // Only a real bool true triggers this, and only for the first such answer.
            if (decoded["update_available"] is bool && (bool)decoded["update_available"] && !m_updateAvailableProcessed)
            {
                m_updateAvailableProcessed = true;
                ProcessUpdateAvailable();
            }

            // Only successful answers are cached, stamped with the time they arrived; the file
            // write waits for the next Update.
            if (queued.request.cacheToDisk)
            {
                Hashtable entry = new Hashtable();
                entry[CACHE_TIME] = Date.GetEpochTimeMills();
                entry[CACHE_RESPONSE] = decoded;
                m_cache[queued.cacheKey] = entry;
                WriteOutCache();
            }

            // The success callback is optional, and the answer is cached even when none is given.
            if (queued.successCallback != null)
            {
                queued.successCallback(new ResponseObjectHandler(decoded));
            }
        }

        private void HandleNewPlayerSuccess(ResponseObjectHandler objHandler)
        {
            // The first hit is taken as the new player and saved before the event goes out, so
            // listeners such as InventoryItemManager fetch with the new id.
            Player player = objHandler.GetHitFromIndex<Player>(0);
            MonoSingleton<PlayerHandler>.Instance.SetPlayer(player);
            Debugger.Log("Server: new player " + player.objectID, Debugger.Severity.MESSAGE);
            EvrarioEvents.SendNewPlayerEvent(player);
        }

        private void HandleNewPlayerFail(Hashtable error)
        {
            Debugger.Log("Server: no new player: " + error["message"], Debugger.Severity.WARNING);
        }

        /// <summary>
        /// A null error callback is allowed; the error is then dropped.
        /// </summary>
        private static void CallError(QueuedRequest queued, Hashtable error)
        {
            if (queued.errorCallback != null)
            {
                queued.errorCallback(error);
            }
        }

        /// <summary>
        /// Builds the same "code" and "message" shape that callers read from error tables; code 0
        /// marks no network or no answer.
        /// </summary>
        private static Hashtable MakeError(int code, string message)
        {
            Hashtable error = new Hashtable();
            error["code"] = code;
            error["message"] = message;
            return error;
        }

        /// <summary>
        /// Endpoint, arguments (in key order) and player.
        /// </summary>
        private static string GetCacheKey(Request request)
        {
            // The arguments are copied into a sorted map, so the same arguments in any Hashtable
            // order give the same key; keys "b" and "a" are encoded in a-then-b order, between the
            // endpoint and the player id and joined by spaces.
            SortedDictionary<string, object> args = new SortedDictionary<string, object>();
            foreach (DictionaryEntry entry in request.requestData.args)
            {
                args[(string)entry.Key] = entry.Value;
            }
            return request.endpoint + " " + JSON.JsonEncode(args) + " " + MonoSingleton<PlayerHandler>.Instance.GetPlayerID();
        }

        private static string GetCachePath()
        {
            return Path.Combine(UnityEngine.Application.persistentDataPath, CACHE_FILE_NAME);
        }

        private void ReadCache()
        {
            string path = GetCachePath();
            // A missing file, or contents that do not decode to a JSON object, give an empty
            // cache.
            m_cache = File.Exists(path) ? JSON.JsonDecode(File.ReadAllText(path)) as Hashtable : null;
            if (m_cache == null)
            {
                m_cache = new Hashtable();
            }
        }
    }
}
