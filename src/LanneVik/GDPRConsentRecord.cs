using System;
using Evrario;

namespace LanneVik
{
    [Serializable]
    public class GDPRConsentRecord : ServerObjectDocument
    {
        /// <summary>
        /// One consent answer: the consent version, "consented" or "refused", and the device time
        /// in epoch milliseconds.
        /// </summary>
        [Serializable]
        public class Element : ServerObjectBase
        {
            public string consentID;
            public string status;
            public long deviceTime;

            protected override void AddMappings()
            {
                AddMapping("consent_id", () => consentID);
                AddMapping("status", () => status);
                AddMapping("device_time", () => deviceTime);
            }
        }
    }
}
