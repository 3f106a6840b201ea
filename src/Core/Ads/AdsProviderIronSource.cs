/*
 * Connects the game's ad layer to the IronSource SDK. Init starts the agent with the rewarded
 * video, interstitial and banner units. The load, show and query overrides then pass straight to
 * IronSource.Agent. OnEnable and OnDisable must come in pairs: each adds or removes the same
 * sixteen handlers on the SDK's static events, so a second OnEnable without an OnDisable between
 * them would forward every event twice. The banner position is only stored when it is set, and
 * takes effect at the next LoadBanner.
 */
using Utils;

namespace Core.Ads
{
	/// <summary>
	/// Every override calls the IronSource SDK; the SDK's events, subscribed while enabled, are
	/// forwarded to the base class callbacks.
	/// </summary>
	public class AdsProviderIronSource : AdsProviderBase
	{
		/// <summary>
		/// Read only by LoadBanner, so a new position applies to the next banner loaded, not to one
		/// already showing.
		/// </summary>
		private IronSourceBannerPosition m_bannerPosition = IronSourceBannerPosition.BOTTOM;

		public AdsProviderIronSource()
		{ }

		public override void Init( UnityEngine.GameObject parentObject )
		{
			// One call registers all three ad units with the app key from EmbededCoreConfig.
			IronSource.Agent.init(Core.Utils.EmbededCoreConfig.SUPERSONIC_APP_KEY_ANDROID, IronSourceAdUnits.REWARDED_VIDEO, IronSourceAdUnits.INTERSTITIAL, IronSourceAdUnits.BANNER);
		}

		/// <summary>
		/// The SDK events are static, so these subscriptions keep this provider reachable until
		/// OnDisable removes them.
		/// </summary>
		public override void OnEnable()
		{
			IronSourceEvents.onInterstitialAdReadyEvent += InterstitialReadyEvent;
			IronSourceEvents.onInterstitialAdShowSucceededEvent += InterstitialShowSuccessEvent;
			IronSourceEvents.onInterstitialAdClickedEvent += InterstitialAdClickedEvent;
			IronSourceEvents.onInterstitialAdOpenedEvent += InterstitialAdOpenedEvent;
			IronSourceEvents.onInterstitialAdClosedEvent += InterstitialAdClosedEvent;
			IronSourceEvents.onBannerAdLoadedEvent += BannerAdLoadedEvent;
			IronSourceEvents.onBannerAdClickedEvent += BannerAdClickedEvent;
			IronSourceEvents.onBannerAdScreenPresentedEvent += BannerAdScreenPresentedEvent;
			IronSourceEvents.onBannerAdScreenDismissedEvent += BannerAdScreenDismissedEvent;
			IronSourceEvents.onBannerAdLeftApplicationEvent += BannerAdLeftApplicationEvent;
			IronSourceEvents.onRewardedVideoAdOpenedEvent += RewardedVideoAdOpenedEvent;
			IronSourceEvents.onRewardedVideoAdClosedEvent += RewardedVideoAdClosedEvent;
			IronSourceEvents.onRewardedVideoAdStartedEvent += RewardedVideoStartEvent;
			IronSourceEvents.onRewardedVideoAdEndedEvent += RewardedVideoEndEvent;
			IronSourceEvents.onRewardedVideoAdRewardedEvent += RewardedVideoAdRewardedEvent;
			IronSourceEvents.onRewardedVideoAvailabilityChangedEvent += RewardedVideoAvailabilityChangedEvent;
		}

		public override void OnDisable()
		{
			// Each removal mirrors an addition in OnEnable. Removing a handler that was never
			// added does nothing, so calling OnDisable first is harmless.
			IronSourceEvents.onInterstitialAdReadyEvent -= InterstitialReadyEvent;
			IronSourceEvents.onInterstitialAdShowSucceededEvent -= InterstitialShowSuccessEvent;
			IronSourceEvents.onInterstitialAdClickedEvent -= InterstitialAdClickedEvent;
			IronSourceEvents.onInterstitialAdOpenedEvent -= InterstitialAdOpenedEvent;
			IronSourceEvents.onInterstitialAdClosedEvent -= InterstitialAdClosedEvent;
			IronSourceEvents.onBannerAdLoadedEvent -= BannerAdLoadedEvent;
			IronSourceEvents.onBannerAdClickedEvent -= BannerAdClickedEvent;
			IronSourceEvents.onBannerAdScreenPresentedEvent -= BannerAdScreenPresentedEvent;
			IronSourceEvents.onBannerAdScreenDismissedEvent -= BannerAdScreenDismissedEvent;
			IronSourceEvents.onBannerAdLeftApplicationEvent -= BannerAdLeftApplicationEvent;
			IronSourceEvents.onRewardedVideoAdOpenedEvent -= RewardedVideoAdOpenedEvent;
			IronSourceEvents.onRewardedVideoAdClosedEvent -= RewardedVideoAdClosedEvent;
			IronSourceEvents.onRewardedVideoAdStartedEvent -= RewardedVideoStartEvent;
			IronSourceEvents.onRewardedVideoAdEndedEvent -= RewardedVideoEndEvent;
			IronSourceEvents.onRewardedVideoAdRewardedEvent -= RewardedVideoAdRewardedEvent;
			IronSourceEvents.onRewardedVideoAvailabilityChangedEvent -= RewardedVideoAvailabilityChangedEvent;
		}

		public override void LoadInterstitial()
		{
			// Loading is asynchronous; completion arrives through InterstitialReadyEvent, and
			// IsInterstitialReady reports the same state on demand.
			IronSource.Agent.loadInterstitial();
		}

		public override bool IsInterstitialReady()
		{
            return IronSource.Agent.isInterstitialReady();
		}

		public override void ShowInterstitial(string location)
		{
			IronSource.Agent.showInterstitial(location);
		}

		/// <summary>
		/// Capping is checked per location string, so the same string should be passed here and to
		/// ShowInterstitial.
		/// </summary>
		public override bool IsInterstitialPlacementCapped( string location )
		{
			return IronSource.Agent.isInterstitialPlacementCapped(location);
		}

		public override bool IsRewardedVideoAvailable(string location)
		{
			return IronSource.Agent.isRewardedVideoAvailable();
		}

		public override void ShowRewardedVideo(string location)
		{
			IronSource.Agent.showRewardedVideo(location);
		}

		public override void OnApplicationPause(bool isPaused)
		{
			IronSource.Agent.onApplicationPause(isPaused);
		}

		public override void SetBannerPosition( AdsManager.BannerPosition pos )
		{
			// Any position other than TOP becomes BOTTOM.
			m_bannerPosition = pos == AdsManager.BannerPosition.TOP ? IronSourceBannerPosition.TOP : IronSourceBannerPosition.BOTTOM;
		}

		public override void SetConsent( bool consented )
		{
			IronSource.Agent.setConsent(consented);
		}

        public override void LoadBanner()
        {
			// The size is always the standard banner; only the position comes from the stored
			// field.
			IronSource.Agent.loadBanner(IronSourceBannerSize.BANNER, m_bannerPosition);
        }

		public override void DestroyBanner()
		{
			IronSource.Agent.destroyBanner();
        }


        #region Event Handlers
        /// <summary>
        /// These handlers only forward to the matching base class callbacks.
        /// </summary>
        private void InterstitialReadyEvent()
		{
			OnInterstitialAdReady();
		}

		private void InterstitialShowSuccessEvent()
		{
			OnInterstitialAdShowSucceeded();
		}

		private void InterstitialAdClickedEvent()
		{
			OnInterstitialAdClicked();
		}

		private void InterstitialAdOpenedEvent()
		{
			OnInterstitialAdOpened();
		}

		private void InterstitialAdClosedEvent()
		{
			OnInterstitialAdClosed(string.Empty);
		}

		private void BannerAdLoadedEvent()
		{
			OnBannerAdLoaded();
		}

		private void BannerAdClickedEvent()
		{
			OnBannerAdClicked();
		}

		private void BannerAdScreenPresentedEvent()
		{
			OnBannerAdScreenPresented();
		}

		private void BannerAdScreenDismissedEvent()
		{
			OnBannerAdScreenDismissed();
		}

		private void BannerAdLeftApplicationEvent()
		{
			OnBannerAdLeftApplication();
		}

		private void RewardedVideoAdOpenedEvent()
		{
			OnRewardedVideoAdOpened();
		}

		private void RewardedVideoAdClosedEvent()
		{
			OnRewardedVideoAdClosed();
		}

		private void RewardedVideoStartEvent()
		{
			OnRewardedVideoAdStarted();
		}

		private void RewardedVideoEndEvent()
		{
			OnRewardedVideoAdEnded();
		}

		/// <summary>
		/// The placement details are not passed on; the base callback only learns that a reward was
		/// earned.
		/// </summary>
		private void RewardedVideoAdRewardedEvent( IronSourcePlacement placement )
		{
			OnRewardedVideoAdRewarded();
		}

		private void RewardedVideoAvailabilityChangedEvent( bool available )
		{
			// The availability flag is passed through unchanged, whether it turned true or false.
			OnRewardedVideoAvailabilityChanged(available);
		}
		#endregion
	}
}
