// Stand-in for the game's backend ("Evrario"): the quests endpoint.
using Newtonsoft.Json.Linq;

namespace EvrarioServer
{
    public partial class Backend
    {
        /// <summary>
        /// True when the endpoint is the quests'; refused is the error reply when the request is refused.
        /// </summary>
        private bool AnswerQuests(string endpoint, JObject request, JArray hits, JArray helpers, out JObject refused)
        {
            refused = null;
            return false;
        }
    }
}
