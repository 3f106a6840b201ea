using Core.Utils;

/// <summary>
/// The full-screen cross-promotion ad, shown at an interstitial location or once at boot.
/// </summary>
public class CrossPromotionInterstitialPopup : BaseBehaviour
{
    private static string s_interstitialLocation;
    private static string s_bootLocation;

    public static void ConfigureCrossPromotionAds(string interstitialLocation, string bootLocation)
    {
        s_interstitialLocation = interstitialLocation;
        s_bootLocation = bootLocation;
    }

    public static void TryShowBootPromotionInterstitial()
    {
    }
}
