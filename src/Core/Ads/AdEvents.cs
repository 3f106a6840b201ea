/*
 * Static events announce that an ad of one kind was shown; AdsManager sends the interstitial and
 * rewarded ones from its provider callbacks, and every subscriber runs in the order it subscribed.
 */
namespace Core.Ads
{
    /// <summary>
    /// Static ad events. Each Send method raises its event only when a handler is subscribed.
    /// </summary>
    public static class AdEvents
    {
        public delegate void AdEvent();

        public static event AdEvent RewardAdShown;
        public static void SendRewardAdShown()
        {
            // Without this check, sending with no subscriber would throw.
            if (RewardAdShown != null)
            {
                RewardAdShown();
            }
        }

        public static event AdEvent InterstitialAdShown;
        public static void SendInterstitialAdShown()
        {
            if (InterstitialAdShown != null)
            {
                InterstitialAdShown();
            }
        }

        public static event AdEvent CrossPromotionAdShown;
        public static void SendCrossPromotionAdShown()
        {
            if (CrossPromotionAdShown != null)
            {
                CrossPromotionAdShown();
            }
        }
    }
}
