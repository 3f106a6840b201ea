/*
 * Sends the player's consent records to the server as a POST, queued on the Server singleton with
 * the caller's callbacks and the options' request group and cache age. GDPROptions turns each
 * consent element into a small table of consent id, status and device time. All of these tables go
 * out as one records list.
 */
using System;
using System.Collections;
using Core.Utils;
using Evrario;
using LanneVik;

namespace EvrarioRequests
{
    public static class GDPR
    {
        public class GDPROptions : BaseOptions
        {
            private GDPRConsentRecord.Element[] m_records;

            public GDPROptions(GDPRConsentRecord.Element[] records)
            {
                m_records = records;
            }

            public override void UpdateArgs(Hashtable args)
            {
                ArrayList records = new ArrayList();
                // m_records must not be null. An empty array sends an empty records list. Order is
                // kept, so two elements become a two-entry list in the same order.
                for (int i = 0; i < m_records.Length; i++)
                {
                    Hashtable record = new Hashtable();
                    record["consent_id"] = m_records[i].consentID;
                    record["status"] = m_records[i].status;
                    record["device_time"] = m_records[i].deviceTime;
                    records.Add(record);
                }
                args["records"] = records;
            }
        }

        public static void Update(GDPROptions options, Action<Hashtable> errorCallback, Action<ResponseObjectHandler> successCallback, Action<ResponseObjectHandler> cacheCallback)
        {
            Request request = new Request
            {
                method = "POST",
                endpoint = "gdpr"
            };

            options.UpdateArgs(request.requestData.args);
            MonoSingleton<Server>.Instance.QueueRequest(request, options.requestGroupId, errorCallback, successCallback, cacheCallback, options.cacheTimeOut);
        }
    }
}
