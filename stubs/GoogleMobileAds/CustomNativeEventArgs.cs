// Stand-in for Google Mobile Ads: the arguments of a loaded custom native ad (named by src's IAdLoaderClient).
using System;

namespace GoogleMobileAds.Api
{
    public class CustomNativeEventArgs : EventArgs
    {
    }
}
