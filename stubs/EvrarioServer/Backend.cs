// Stand-in for the game's backend ("Evrario"): serves the documents of its data files by endpoint, creates players, records analytics events and serves asset bundles.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace EvrarioServer
{
    /// <summary>
    /// A small HTTP server on 127.0.0.1. Every answer is computed from the request and the stored
    /// documents: data/server.json names the required client version and, per endpoint, the
    /// document types sent as hits and as helpers; every other data/*.json file holds documents.
    /// GET bundles/NAME sends the file data/bundles/NAME.json.
    /// </summary>
    public partial class Backend : IDisposable
    {
        private const string BUNDLES = "bundles/";

        private readonly object m_lock = new object();
        private readonly List<JObject> m_documents = new List<JObject>();
        private readonly JObject m_endpoints;
        private readonly List<JObject> m_players = new List<JObject>();
        private readonly List<string> m_log = new List<string>();
        private readonly List<JToken> m_analyticsEvents = new List<JToken>();
        private readonly string m_dataFolder;
        private HttpListener m_listener;

        public string Url { get; private set; }

        public string RequiredClientVersion { get; set; }

        /// <summary>
        /// The file that keeps the players' state (players, their bank and inventory, consents)
        /// across runs; nothing is kept when it is null.
        /// </summary>
        public string StateFile { get; set; }

        /// <summary>
        /// A copy of the lines logged so far.
        /// </summary>
        public List<string> Log
        {
            get { lock (m_lock) { return new List<string>(m_log); } }
        }

        /// <summary>
        /// A copy of the analytics events received so far, in order.
        /// </summary>
        public List<JToken> AnalyticsEvents
        {
            get { lock (m_lock) { return new List<JToken>(m_analyticsEvents); } }
        }

        /// <summary>
        /// A copy of the ids of the players created so far, in order.
        /// </summary>
        public List<string> Players
        {
            get { lock (m_lock) { return m_players.ConvertAll(player => (string)player["id"]); } }
        }

        public Backend()
        {
            string dataFolder = Path.Combine(Path.GetDirectoryName(typeof(Backend).Assembly.Location), "data");
            m_dataFolder = dataFolder;
            JObject server = JObject.Parse(File.ReadAllText(Path.Combine(dataFolder, "server.json")));
            RequiredClientVersion = (string)server["required_client_version"];
            m_endpoints = (JObject)server["endpoints"];

            string[] files = Directory.GetFiles(dataFolder, "*.json");
            Array.Sort(files, StringComparer.Ordinal);
            foreach (string file in files)
            {
                if (Path.GetFileName(file) == "server.json")
                {
                    continue;
                }
                JToken data = JToken.Parse(File.ReadAllText(file));
                foreach (JToken document in data is JArray ? (JArray)data : new JArray(data))
                {
                    m_documents.Add((JObject)document);
                }
            }
        }

        /// <summary>
        /// Binds a free loopback port.
        /// </summary>
        public void Start()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Start(port);
        }

        public void Start(int port)
        {
            LoadState();
            Url = "http://127.0.0.1:" + port;
            m_listener = new HttpListener();
            m_listener.Prefixes.Add(Url + "/");
            m_listener.Prefixes.Add("http://localhost:" + port + "/");
            m_listener.Start();
            Task.Run(AcceptLoop);
        }

        public void Stop()
        {
            if (m_listener != null)
            {
                m_listener.Close();
                m_listener = null;
            }
        }

        public void Dispose()
        {
            Stop();
        }

        private async Task AcceptLoop()
        {
            HttpListener listener = m_listener;
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await listener.GetContextAsync();
                }
                catch (Exception)
                {
                    return;
                }
                Handle(context);
            }
        }

        /// <summary>
        /// Answers one request; requests are handled one at a time.
        /// </summary>
        private void Handle(HttpListenerContext context)
        {
            string endpoint = context.Request.Url.AbsolutePath.Trim('/');
            string method = context.Request.HttpMethod;
            string playerId = string.Empty;
            int status;
            JObject reply;

            if (endpoint.StartsWith(BUNDLES))
            {
                SendBundle(context, endpoint);
                return;
            }

            string body;
            using (StreamReader reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
            {
                body = reader.ReadToEnd();
            }

            JObject request = null;
            try
            {
                request = JObject.Parse(body);
            }
            catch (JsonException)
            {
            }

            lock (m_lock)
            {
                if (request == null)
                {
                    status = 400;
                    reply = Error(status, "malformed JSON");
                }
                else
                {
                    method = (string)request["method"] ?? method;
                    playerId = (string)request["player_id"] ?? string.Empty;
                    reply = Answer(endpoint, request, out status);
                    SaveState();
                }

                string line = method + " " + endpoint + " player=" + playerId + " -> " + status;
                m_log.Add(line);
                Console.Error.WriteLine(line);
            }

            byte[] bytes = Encoding.UTF8.GetBytes(reply.ToString(Formatting.None));
            context.Response.StatusCode = status;
            context.Response.ContentType = "application/json";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        private void LoadState()
        {
            if (StateFile == null || !File.Exists(StateFile))
            {
                return;
            }
            JObject state = JObject.Parse(File.ReadAllText(StateFile));
            m_players.AddRange(state["players"].ToObject<List<JObject>>());
            m_consents.AddRange(state["consents"].ToObject<List<JObject>>());
            foreach (JProperty shopPlayer in ((JObject)state["shop_players"]).Properties())
            {
                m_shopPlayers[shopPlayer.Name] = (JObject)shopPlayer.Value;
            }
        }

        private void SaveState()
        {
            if (StateFile == null)
            {
                return;
            }
            JObject state = new JObject
            {
                ["players"] = new JArray(m_players),
                ["consents"] = new JArray(m_consents),
                ["shop_players"] = JObject.FromObject(m_shopPlayers)
            };
            File.WriteAllText(StateFile, state.ToString());
        }

        private void SendBundle(HttpListenerContext context, string endpoint)
        {
            string file = Path.Combine(m_dataFolder, endpoint + ".json");
            int status = File.Exists(file) ? 200 : 404;
            lock (m_lock)
            {
                string line = "GET " + endpoint + " -> " + status;
                m_log.Add(line);
                Console.Error.WriteLine(line);
            }

            byte[] bytes = status == 200 ? File.ReadAllBytes(file) : Encoding.UTF8.GetBytes(Error(status, "unknown bundle").ToString(Formatting.None));
            context.Response.StatusCode = status;
            context.Response.ContentType = "application/json";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        private JObject Answer(string endpoint, JObject request, out int status)
        {
            JArray hits = new JArray();
            JArray helpers = new JArray();

            if (endpoint == "player/new")
            {
                JObject player = new JObject { ["type"] = "player", ["id"] = "p" + (m_players.Count + 1) };
                m_players.Add(player);
                hits.Add(player.DeepClone());
            }
            else if (endpoint == "analytics")
            {
                foreach (JToken analyticsEvent in request["args"]?["events"] as JArray ?? new JArray())
                {
                    m_analyticsEvents.Add(analyticsEvent.DeepClone());
                }
            }
            else if (AnswerShop(endpoint, request, hits, helpers, out JObject refused) || AnswerConsent(endpoint, request, hits, helpers, out refused)
                || AnswerQuests(endpoint, request, hits, helpers, out refused))
            {
                if (refused != null)
                {
                    status = (int)refused["code"];
                    return refused;
                }
            }
            else if (m_endpoints[endpoint] is JObject route)
            {
                AddDocuments(hits, (string)route["hits"]);
                AddDocuments(helpers, (string)route["helpers"]);
            }
            else
            {
                status = 404;
                return Error(status, "unknown endpoint");
            }

            status = 200;
            bool updateAvailable = CompareVersions(RequiredClientVersion, (string)request["client_version"]) > 0;
            return new JObject { ["hits"] = hits, ["helpers"] = helpers, ["update_available"] = updateAvailable };
        }

        private void AddDocuments(JArray target, string type)
        {
            foreach (JObject document in m_documents)
            {
                if ((string)document["type"] == type)
                {
                    target.Add(document.DeepClone());
                }
            }
        }

        private static JObject Error(int code, string message)
        {
            return new JObject { ["code"] = code, ["message"] = message };
        }

        /// <summary>
        /// Compares dotted version numbers part by part; a missing or non-numeric part counts as 0.
        /// </summary>
        private static int CompareVersions(string a, string b)
        {
            string[] left = (a ?? string.Empty).Split('.');
            string[] right = (b ?? string.Empty).Split('.');
            for (int i = 0; i < Math.Max(left.Length, right.Length); i++)
            {
                int x;
                int y;
                int.TryParse(i < left.Length ? left[i] : "0", out x);
                int.TryParse(i < right.Length ? right[i] : "0", out y);
                if (x != y)
                {
                    return x.CompareTo(y);
                }
            }
            return 0;
        }
    }
}
