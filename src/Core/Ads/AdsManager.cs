using System;
using System.Collections.Generic;
using Core.Debugging;
using Core.Utils;
using UnityEngine;

namespace Core.Ads
{
    /// <summary>
    /// Game-facing ads entry point: interstitials gated by the project's location rule, rewarded
    /// videos requested by the player, and banners, each served by the provider EmbededCoreConfig names.
    /// </summary>
    public class AdsManager : MonoSingleton<AdsManager>
    {
        public enum BannerPosition
        {
            TOP,
            BOTTOM
        }

        public enum VideoResult
        {
            Finished,
            Skipped,
            Failed,
            FailedNoInternet
        }

        private readonly Dictionary<string, AdsProviderBase> m_providers = new Dictionary<string, AdsProviderBase>();

        private AdsProviderBase m_interstitialProvider;
        private AdsProviderBase m_rewardProvider;
        private AdsProviderBase m_bannerProvider;

        private Func<string, bool> m_canShowInterstitialAtLocation;

        private Action m_interstitialCallback;

        private Action<VideoResult> m_videoCallback;

        private bool m_videoRewarded;

        protected override void Init()
        {
            m_interstitialProvider = GetProvider(EmbededCoreConfig.ADS_INTERSTITIAL_PROVIDER);
            m_rewardProvider = GetProvider(EmbededCoreConfig.ADS_REWARD_PROVIDER);
            m_bannerProvider = GetProvider(EmbededCoreConfig.ADS_BANNER_PROVIDER);
            m_interstitialProvider.LoadInterstitial();
        }

        /// <summary>
        /// One provider per network name, shared by the ad types it serves; every name in
        /// EmbededCoreConfig is IronSource, the only network built in.
        /// </summary>
        private AdsProviderBase GetProvider(string name)
        {
            if (m_providers.ContainsKey(name) == false)
            {
                AdsProviderBase provider = new AdsProviderIronSource();
                provider.Init(gameObject);
                m_providers[name] = provider;
            }

            return m_providers[name];
        }

        protected override void OnEnable()
        {
            base.OnEnable();

            foreach (AdsProviderBase provider in m_providers.Values)
            {
                provider.OnEnable();
            }
        }

        protected override void OnDisable()
        {
            base.OnDisable();

            foreach (AdsProviderBase provider in m_providers.Values)
            {
                provider.OnDisable();
            }
        }

        private void OnApplicationPause(bool isPaused)
        {
            foreach (AdsProviderBase provider in m_providers.Values)
            {
                provider.OnApplicationPause(isPaused);
            }
        }

        public void SetConsent(bool consented)
        {
            foreach (AdsProviderBase provider in m_providers.Values)
            {
                provider.SetConsent(consented);
            }
        }

        /// <summary>
        /// The project decides per location whether an interstitial may show.
        /// </summary>
        public void SetCanShowIntersitialAtLocationDelegate(Func<string, bool> canShowAtLocation)
        {
            m_canShowInterstitialAtLocation = canShowAtLocation;
        }

        public void EnableBannerAds(bool enable)
        {
            if (enable)
            {
                m_bannerProvider.LoadBanner();
            }
            else
            {
                m_bannerProvider.DestroyBanner();
            }
        }

        /// <summary>
        /// Shows an interstitial when the location allows it and one is ready; otherwise the
        /// callback runs at once.
        /// </summary>
        public void TryToShowInterstitial(string location, Action callback)
        {
            bool locationAllowed = m_canShowInterstitialAtLocation == null || m_canShowInterstitialAtLocation(location);

            if (locationAllowed && m_interstitialProvider.IsInterstitialReady() && m_interstitialProvider.IsInterstitialPlacementCapped(location) == false)
            {
                m_interstitialCallback = callback;
                m_interstitialProvider.ShowInterstitial(location);
                return;
            }

            if (callback != null)
            {
                callback();
            }
        }

        public bool CanShowUserRequestedAd(string location)
        {
            return m_rewardProvider.IsRewardedVideoAvailable(location);
        }

        /// <summary>
        /// Offline answers FailedNoInternet and no video available answers Failed, both at once;
        /// otherwise the result comes when the video closes.
        /// </summary>
        public void ShowUserRequestedAd(Action<VideoResult> callback, string location)
        {
            if (UnityEngine.Application.internetReachability == NetworkReachability.NotReachable)
            {
                SendVideoResult(callback, VideoResult.FailedNoInternet);
                return;
            }

            if (CanShowUserRequestedAd(location) == false)
            {
                SendVideoResult(callback, VideoResult.Failed);
                return;
            }

            m_videoCallback = callback;
            m_videoRewarded = false;
            m_rewardProvider.ShowRewardedVideo(location);
        }

        private void SendVideoResult(Action<VideoResult> callback, VideoResult result)
        {
            if (callback != null)
            {
                callback(result);
            }
        }

        #region Provider Callbacks
        internal void HandleInterstitialShown()
        {
            Debugger.Log("Interstitial shown");
            AdEvents.SendInterstitialAdShown();
        }

        /// <summary>
        /// The next interstitial is loaded before the caller resumes.
        /// </summary>
        internal void HandleInterstitialClosed()
        {
            m_interstitialProvider.LoadInterstitial();

            Action callback = m_interstitialCallback;
            m_interstitialCallback = null;
            if (callback != null)
            {
                callback();
            }
        }

        internal void HandleRewardedVideoShown()
        {
            Debugger.Log("Rewarded video shown");
            AdEvents.SendRewardAdShown();
        }

        internal void HandleRewardedVideoRewarded()
        {
            m_videoRewarded = true;
        }

        /// <summary>
        /// A video closed without its reward counts as skipped.
        /// </summary>
        internal void HandleRewardedVideoClosed()
        {
            VideoResult result = m_videoRewarded ? VideoResult.Finished : VideoResult.Skipped;
            Debugger.Log("Rewarded video closed: " + result);

            Action<VideoResult> callback = m_videoCallback;
            m_videoCallback = null;
            SendVideoResult(callback, result);
        }
        #endregion
    }
}
