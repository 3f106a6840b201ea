// Stand-in for Google Mobile Ads: the arguments of a failed ad load (named by src's IAdLoaderClient).
using System;

namespace GoogleMobileAds.Api
{
    public class AdFailedToLoadEventArgs : EventArgs
    {
    }
}
