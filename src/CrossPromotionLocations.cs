/// <summary>
/// The cross-promotion location names the backend serves ads for.
/// </summary>
public static class CrossPromotionLocations
{
    public const string INTERSTITIAL = "interstitial";
    public const string BOOT_INTERS = "boot_interstitial";
    public const string BANNER = "banner";
}
