// Stand-in for the game's backend ("Evrario"): the shop's endpoints.
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace EvrarioServer
{
    public partial class Backend
    {
        private const string START_ID = "start";

        /// <summary>
        /// Per player: its inventory and bank documents and the highest mutation index applied.
        /// </summary>
        private readonly Dictionary<string, JObject> m_shopPlayers = new Dictionary<string, JObject>();

        /// <summary>
        /// True when the endpoint is the shop's; refused is the error reply when the request is refused.
        /// </summary>
        private bool AnswerShop(string endpoint, JObject request, JArray hits, JArray helpers, out JObject refused)
        {
            refused = null;
            if (endpoint == "products")
            {
                AddDocuments(hits, "product");
                AddDocuments(helpers, "product_category");
            }
            else if (endpoint == "economy/inventory_items")
            {
                AddDocuments(hits, "inventory_item");
                AddDocuments(helpers, "inventory_group");
                AddDocuments(helpers, "inventory_category");
                AddDocuments(helpers, "item_rarity");
            }
            else if (endpoint == "economy/inventory")
            {
                JObject player = GetShopPlayer((string)request["player_id"]);
                hits.Add(player["inventory"].DeepClone());
                helpers.Add(player["bank"].DeepClone());
            }
            else if (endpoint == "partial_online_data")
            {
                JObject player = GetShopPlayer((string)request["player_id"]);
                ApplyMutations(player, request["args"]?["mutations"] as JArray ?? new JArray());
                hits.Add(new JObject { ["type"] = "mutation_history", ["id"] = player["inventory"]["id"], ["current_mutation_index"] = player["index"] });
                helpers.Add(player["bank"].DeepClone());
                helpers.Add(player["inventory"].DeepClone());
            }
            else if (endpoint == "economy/purchase" || endpoint.StartsWith("subscriptions/"))
            {
                // No receipt of the app store stand-in is paid.
                refused = Error(403, "receipt refused: not paid");
            }
            else
            {
                return false;
            }
            return true;
        }

        private JObject GetShopPlayer(string playerId)
        {
            playerId = playerId ?? string.Empty;
            if (!m_shopPlayers.ContainsKey(playerId))
            {
                JObject player = new JObject { ["index"] = 0 };
                foreach (JObject document in m_documents)
                {
                    if ((string)document["id"] == START_ID && ((string)document["type"] == "inventory" || (string)document["type"] == "bank"))
                    {
                        JObject copy = (JObject)document.DeepClone();
                        copy["id"] = playerId;
                        player[(string)document["type"]] = copy;
                    }
                }
                m_shopPlayers[playerId] = player;
            }
            return m_shopPlayers[playerId];
        }

        /// <summary>
        /// Applies each mutation above the applied index once, to the bank balance or the item count
        /// it names.
        /// </summary>
        private void ApplyMutations(JObject player, JArray mutations)
        {
            foreach (JObject mutation in mutations)
            {
                int index = (int)mutation["index"];
                if (index <= (int)player["index"])
                {
                    continue;
                }
                JObject target = (string)mutation["object_type"] == "bank" ? (JObject)player["bank"]["balances"] : (JObject)player["inventory"]["items"];
                string key = (string)mutation["object_key"];
                target[key] = ((int?)target[key] ?? 0) + (int)mutation["amount"];
                player["index"] = index;
                string line = "mutation " + index + " applied: " + mutation["object_type"] + " " + key + " " + mutation["amount"];
                m_log.Add(line);
                System.Console.Error.WriteLine(line);
            }
        }
    }
}
