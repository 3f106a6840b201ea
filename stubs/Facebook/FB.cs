// Stand-in for the Facebook SDK (Facebook.Unity): app events are recorded and logged, nothing is sent.
using System.Collections.Generic;

namespace Facebook.Unity
{
    public static class FB
    {
        public static readonly List<string> LoggedEvents = new List<string>();

        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
        {
            LoggedEvents.Add(logEvent);
            UnityEngine.Debug.Log("FB app event: " + logEvent);
        }
    }
}
