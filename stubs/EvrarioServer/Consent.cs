// Stand-in for the game's backend ("Evrario"): the GDPR consent and cross-promotion endpoints.
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace EvrarioServer
{
    public partial class Backend
    {
        private readonly List<JObject> m_consents = new List<JObject>();

        /// <summary>
        /// A copy of the consent records received so far, in order: player_id, consent_id, status, device_time.
        /// </summary>
        public List<JObject> Consents
        {
            get { lock (m_lock) { return m_consents.ConvertAll(consent => (JObject)consent.DeepClone()); } }
        }

        /// <summary>
        /// True when the endpoint is about consent or cross-promotion; refused is the error reply when the request is refused.
        /// </summary>
        private bool AnswerConsent(string endpoint, JObject request, JArray hits, JArray helpers, out JObject refused)
        {
            refused = null;
            if (endpoint == "gdpr")
            {
                foreach (JToken record in request["args"]?["records"] as JArray ?? new JArray())
                {
                    JObject consent = new JObject
                    {
                        ["type"] = "gdpr_consent_record",
                        ["id"] = "consent" + (m_consents.Count + 1),
                        ["player_id"] = request["player_id"],
                        ["consent_id"] = record["consent_id"],
                        ["status"] = record["status"],
                        ["device_time"] = record["device_time"]
                    };
                    m_consents.Add(consent);
                    hits.Add(consent.DeepClone());
                    string line = "consent player=" + consent["player_id"] + " version=" + consent["consent_id"] + " " + consent["status"];
                    m_log.Add(line);
                    Console.Error.WriteLine(line);
                }
                return true;
            }
            if (endpoint == "crosspromotion")
            {
                AddDocuments(hits, "cross_promotion_ad");
                AddDocuments(helpers, "cross_promotion_location");
                return true;
            }
            return false;
        }
    }
}
