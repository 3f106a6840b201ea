/*
 * Queues a POST of analytics events on the Server singleton with no error, success or cache
 * callback. AnalyticsOptions puts the caller's event list under the events argument.
 */
using System.Collections;
using Core.Utils;
using Evrario;

namespace EvrarioRequests
{
    public static class EvrarioAnalytics
    {
        public class AnalyticsOptions : BaseOptions
        {
            private ArrayList m_events;

            public AnalyticsOptions(ArrayList events)
            {
                m_events = events;
            }

            public override void UpdateArgs(Hashtable args)
            {
                // The list is stored by reference, not copied.
                args["events"] = m_events;
            }
        }

        /// <summary>
        /// Fire and forget: nothing is told of the outcome.
        /// </summary>
        public static void Send(AnalyticsOptions options)
        {
            Request request = new Request
            {
                method = "POST",
                endpoint = "analytics"
            };

            options.UpdateArgs(request.requestData.args);
            MonoSingleton<Server>.Instance.QueueRequest(request, options.requestGroupId, null, null, null, options.cacheTimeOut);
        }
    }
}
