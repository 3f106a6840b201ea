// Stand-in for Google Mobile Ads: an ad request (named by src's IAdLoaderClient, never built).
namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
    }
}
