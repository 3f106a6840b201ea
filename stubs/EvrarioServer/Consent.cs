// Stand-in for the game's backend ("Evrario"): the GDPR consent and cross-promotion endpoints.
using Newtonsoft.Json.Linq;

namespace EvrarioServer
{
    public partial class Backend
    {
        /// <summary>
        /// True when the endpoint is about consent or cross-promotion; refused is the error reply when the request is refused.
        /// </summary>
        private bool AnswerConsent(string endpoint, JObject request, JArray hits, JArray helpers, out JObject refused)
        {
            refused = null;
            return false;
        }
    }
}
