/// <summary>
/// The cross-promotion banner ad.
/// </summary>
public class CrossPromotionBanner : Core.Utils.BaseBehaviour
{
    private static string s_location;

    public static void ConfigureCrossPromotionBannerAds(string location)
    {
        s_location = location;
    }
}
