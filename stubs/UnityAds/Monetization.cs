// Stand-in for Unity Ads (UnityEngine.Monetization): every placement is a blank ad, ready once initialised while the device is online.
namespace UnityEngine.Monetization
{
    public static class Monetization
    {
        private static bool s_initialized;

        public static bool isSupported
        {
            get { return true; }
        }

        public static void Initialize(string gameId, bool testMode)
        {
            s_initialized = true;
        }

        public static bool IsReady(string placementId)
        {
            return s_initialized && Application.internetReachability != NetworkReachability.NotReachable;
        }

        public static PlacementContent GetPlacementContent(string placementId)
        {
            return s_initialized ? new ShowAdPlacementContent(placementId) : null;
        }
    }
}
