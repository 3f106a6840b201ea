// Stand-in for the IronSource SDK: the ad events the SDK raises.
using System;

public static class IronSourceEvents
{
    public static event Action onInterstitialAdReadyEvent;
    public static event Action onInterstitialAdShowSucceededEvent;
    /// <summary>
    /// Nothing in this stub raises this event, whereas the real SDK raises it when the user taps
    /// the interstitial.
    /// </summary>
    public static event Action onInterstitialAdClickedEvent;
    public static event Action onInterstitialAdOpenedEvent;
    public static event Action onInterstitialAdClosedEvent;

    public static event Action onBannerAdLoadedEvent;
    /// <summary>
    /// Nothing in this stub raises this event or the three after it, whereas the real SDK raises
    /// them on taps, full-screen overlays and leaving the app.
    /// </summary>
    public static event Action onBannerAdClickedEvent;
    public static event Action onBannerAdScreenPresentedEvent;
    public static event Action onBannerAdScreenDismissedEvent;
    public static event Action onBannerAdLeftApplicationEvent;

    public static event Action onRewardedVideoAdOpenedEvent;
    public static event Action onRewardedVideoAdClosedEvent;
    public static event Action onRewardedVideoAdStartedEvent;
    public static event Action onRewardedVideoAdEndedEvent;
    public static event Action<IronSourcePlacement> onRewardedVideoAdRewardedEvent;
    public static event Action<bool> onRewardedVideoAvailabilityChangedEvent;

    internal static void SendInterstitialAdReady()
    {
        if (onInterstitialAdReadyEvent != null)
        {
            onInterstitialAdReadyEvent();
        }
    }

    internal static void SendInterstitialAdShowSucceeded()
    {
        if (onInterstitialAdShowSucceededEvent != null)
        {
            onInterstitialAdShowSucceededEvent();
        }
    }

    internal static void SendInterstitialAdOpened()
    {
        if (onInterstitialAdOpenedEvent != null)
        {
            onInterstitialAdOpenedEvent();
        }
    }

    internal static void SendInterstitialAdClosed()
    {
        if (onInterstitialAdClosedEvent != null)
        {
            onInterstitialAdClosedEvent();
        }
    }

    internal static void SendBannerAdLoaded()
    {
        if (onBannerAdLoadedEvent != null)
        {
            onBannerAdLoadedEvent();
        }
    }

    internal static void SendRewardedVideoAdOpened()
    {
        if (onRewardedVideoAdOpenedEvent != null)
        {
            onRewardedVideoAdOpenedEvent();
        }
    }

    internal static void SendRewardedVideoAdClosed()
    {
        if (onRewardedVideoAdClosedEvent != null)
        {
            onRewardedVideoAdClosedEvent();
        }
    }

    internal static void SendRewardedVideoAdStarted()
    {
        if (onRewardedVideoAdStartedEvent != null)
        {
            onRewardedVideoAdStartedEvent();
        }
    }

    internal static void SendRewardedVideoAdEnded()
    {
        if (onRewardedVideoAdEndedEvent != null)
        {
            onRewardedVideoAdEndedEvent();
        }
    }

    internal static void SendRewardedVideoAdRewarded(IronSourcePlacement placement)
    {
        if (onRewardedVideoAdRewardedEvent != null)
        {
            onRewardedVideoAdRewardedEvent(placement);
        }
    }

    internal static void SendRewardedVideoAvailabilityChanged(bool available)
    {
        if (onRewardedVideoAvailabilityChangedEvent != null)
        {
            onRewardedVideoAvailabilityChangedEvent(available);
        }
    }
}
