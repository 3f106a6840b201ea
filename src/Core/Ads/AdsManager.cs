using System;
using Core.Utils;
using UnityEngine;

namespace Core.Ads
{
    /// <summary>
    /// Game-facing ads entry point: interstitials gated by the project's location rule, rewarded
    /// videos requested by the player, and banners, all served by the IronSource provider.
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

        private AdsProviderBase m_provider;

        private Func<string, bool> m_canShowInterstitialAtLocation;

        private Action m_interstitialCallback;

        private Action<VideoResult> m_videoCallback;

        protected override void Init()
        {
            m_provider = new AdsProviderIronSource();
            m_provider.Init(gameObject);
            m_provider.LoadInterstitial();
        }

        protected override void OnEnable()
        {
            base.OnEnable();

            if (m_provider != null)
            {
                m_provider.OnEnable();
            }
        }

        protected override void OnDisable()
        {
            base.OnDisable();

            if (m_provider != null)
            {
                m_provider.OnDisable();
            }
        }

        private void OnApplicationPause(bool isPaused)
        {
            if (m_provider != null)
            {
                m_provider.OnApplicationPause(isPaused);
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
                m_provider.LoadBanner();
            }
            else
            {
                m_provider.DestroyBanner();
            }
        }

        /// <summary>
        /// Shows an interstitial when the location allows it and one is ready; otherwise the
        /// callback runs at once.
        /// </summary>
        public void TryToShowInterstitial(string location, Action callback)
        {
            bool locationAllowed = m_canShowInterstitialAtLocation == null || m_canShowInterstitialAtLocation(location);

            if (locationAllowed && m_provider.IsInterstitialReady() && m_provider.IsInterstitialPlacementCapped(location) == false)
            {
                m_interstitialCallback = callback;
                m_provider.ShowInterstitial(location);
                return;
            }

            if (callback != null)
            {
                callback();
            }
        }

        public bool CanShowUserRequestedAd(string location)
        {
            return m_provider.IsRewardedVideoAvailable(location);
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
            m_provider.ShowRewardedVideo(location);
        }

        private void SendVideoResult(Action<VideoResult> callback, VideoResult result)
        {
            if (callback != null)
            {
                callback(result);
            }
        }
    }
}
