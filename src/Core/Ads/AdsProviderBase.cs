/*
 * Defines what an ad network must offer AdsManager and routes the network's reports back to it.
 * AdsManager calls the abstract members to load, show, check and configure ads. A subclass answers
 * through the protected On... callbacks, which either log through Debugger or forward to the
 * AdsManager singleton, whose handlers hold the pending callbacks. Only the show, close and reward
 * reports reach AdsManager; the ready, click, banner, open, start, end and availability reports
 * are logged or ignored.
 */
using Core.Debugging;
using UnityEngine;

namespace Core.Ads
{
    /// <summary>
    /// An ad network behind AdsManager. The provider reports what the network tells it through the
    /// protected On... callbacks.
    /// </summary>
    public abstract class AdsProviderBase
    {
        public abstract void Init(GameObject parentObject);

        public abstract void OnEnable();

        public abstract void OnDisable();

        public abstract void LoadInterstitial();

        public abstract bool IsInterstitialReady();

        public abstract void ShowInterstitial(string location);

        /// <summary>
        /// AdsManager shows an interstitial only when this returns false for the location.
        /// </summary>
        public abstract bool IsInterstitialPlacementCapped(string location);

        public abstract bool IsRewardedVideoAvailable(string location);

        public abstract void ShowRewardedVideo(string location);

        public abstract void OnApplicationPause(bool isPaused);

        public abstract void SetBannerPosition(AdsManager.BannerPosition pos);

        public abstract void SetConsent(bool consented);

        public abstract void LoadBanner();

        public abstract void DestroyBanner();

        #region Provider Callbacks
        protected void OnInterstitialAdReady()
        {
            Debugger.Log("Interstitial ready");
        }

        protected void OnInterstitialAdShowSucceeded()
        {
            AdsManager.Instance.HandleInterstitialShown();
        }

        protected void OnInterstitialAdClicked()
        {
            Debugger.Log("Interstitial clicked");
        }

        protected void OnInterstitialAdOpened()
        {
        }

        /// <summary>
        /// The location is not passed on; AdsManager runs whichever callback its last
        /// TryToShowInterstitial stored.
        /// </summary>
        protected void OnInterstitialAdClosed(string location)
        {
            AdsManager.Instance.HandleInterstitialClosed();
        }

        protected void OnBannerAdLoaded()
        {
            Debugger.Log("Banner loaded");
        }

        protected void OnBannerAdClicked()
        {
            Debugger.Log("Banner clicked");
        }

        protected void OnBannerAdScreenPresented()
        {
        }

        protected void OnBannerAdScreenDismissed()
        {
        }

        protected void OnBannerAdLeftApplication()
        {
        }

        protected void OnRewardedVideoAdOpened()
        {
            AdsManager.Instance.HandleRewardedVideoShown();
        }

        /// <summary>
        /// AdsManager decides Finished or Skipped from the reward flag at close time, so for one
        /// video this must come after OnRewardedVideoAdRewarded.
        /// </summary>
        protected void OnRewardedVideoAdClosed()
        {
            AdsManager.Instance.HandleRewardedVideoClosed();
        }

        protected void OnRewardedVideoAdStarted()
        {
        }

        protected void OnRewardedVideoAdEnded()
        {
        }

        protected void OnRewardedVideoAdRewarded()
        {
            AdsManager.Instance.HandleRewardedVideoRewarded();
        }

        /// <summary>
        /// Availability is only logged; AdsManager asks IsRewardedVideoAvailable each time instead.
        /// </summary>
        protected void OnRewardedVideoAvailabilityChanged(bool available)
        {
            Debugger.Log("Rewarded video available: " + available);
        }
        #endregion
    }
}
