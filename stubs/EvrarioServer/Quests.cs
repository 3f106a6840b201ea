// Stand-in for the game's backend ("Evrario"): the quests endpoint.
using Newtonsoft.Json.Linq;

namespace EvrarioServer
{
    public partial class Backend
    {
        /// <summary>
        /// True when the endpoint is the quests'; refused is the error reply when the request is refused.
        /// The quests are the hits, their QuestOrder the helper.
        /// </summary>
        private bool AnswerQuests(string endpoint, JObject request, JArray hits, JArray helpers, out JObject refused)
        {
            refused = null;
            if (endpoint != "quests")
            {
                return false;
            }
            AddDocuments(hits, "quest");
            AddDocuments(helpers, "quest_order");
            return true;
        }
    }
}
