// Stand-in for the IronSource SDK: placeholder ads that load at once and, when shown, open and close on the next frame.
public class IronSource
{
    private static readonly IronSource s_agent = new IronSource();

    private bool m_initialised;
    private bool m_interstitialReady;

    public static IronSource Agent
    {
        get { return s_agent; }
    }

    public void init(string appKey, params string[] adUnits)
    {
        m_initialised = true;
        // Availability is reported at once and synchronously inside init, whereas the real SDK
        // reports it later, once an ad has loaded.
        IronSourceEvents.SendRewardedVideoAvailabilityChanged(true);
    }

    public void onApplicationPause(bool isPaused)
    {
    }

    public void setConsent(bool consent)
    {
    }

    public void loadInterstitial()
    {
        m_interstitialReady = m_initialised;
        if (m_interstitialReady)
        {
            IronSourceEvents.SendInterstitialAdReady();
        }
    }

    public bool isInterstitialReady()
    {
        return m_interstitialReady;
    }

    public bool isInterstitialPlacementCapped(string placementName)
    {
        // Always false here, whereas the real SDK reports whether the placement has reached its
        // capping or pacing limit.
        return false;
    }

    public void showInterstitial(string placementName)
    {
        if (!m_interstitialReady)
        {
            return;
        }
        m_interstitialReady = false;
        UnityMainThreadDispatcher.Instance().Enqueue(() =>
        {
            IronSourceEvents.SendInterstitialAdOpened();
            IronSourceEvents.SendInterstitialAdShowSucceeded();
            IronSourceEvents.SendInterstitialAdClosed();
        });
    }

    public bool isRewardedVideoAvailable()
    {
        return m_initialised;
    }

    public void showRewardedVideo(string placementName)
    {
        if (!m_initialised)
        {
            return;
        }
        UnityMainThreadDispatcher.Instance().Enqueue(() =>
        {
            IronSourceEvents.SendRewardedVideoAdOpened();
            IronSourceEvents.SendRewardedVideoAdStarted();
            IronSourceEvents.SendRewardedVideoAdEnded();
            IronSourceEvents.SendRewardedVideoAdRewarded(new IronSourcePlacement(placementName, "Reward", 1));
            IronSourceEvents.SendRewardedVideoAdClosed();
        });
    }

    public void loadBanner(IronSourceBannerSize size, IronSourceBannerPosition position)
    {
        if (m_initialised)
        {
            IronSourceEvents.SendBannerAdLoaded();
        }
    }

    public void destroyBanner()
    {
    }
}
