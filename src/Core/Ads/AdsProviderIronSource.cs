using Utils;

namespace Core.Ads
{
	/// <summary>
	/// Every override is empty and the queries always return false, so this provider never reports
	/// an interstitial ready, a placement capped or a rewarded video available.
	/// </summary>
	public class AdsProviderIronSource : AdsProviderBase
	{
		public AdsProviderIronSource()
		{ }

		public override void Init( UnityEngine.GameObject parentObject )
		{
		}

		public override void OnEnable()
		{
		}

		public override void OnDisable()
		{
		}

		public override void LoadInterstitial()
		{
		}

		public override bool IsInterstitialReady()
		{
            return false;
		}

		public override void ShowInterstitial(string location)
		{
		}

		public override bool IsInterstitialPlacementCapped( string location )
		{
			return false;
		}

		public override bool IsRewardedVideoAvailable(string location)
		{
			return false;
		}

		public override void ShowRewardedVideo(string location)
		{
		}

		public override void OnApplicationPause(bool isPaused)
		{
		}

		public override void SetBannerPosition( AdsManager.BannerPosition pos )
		{
		}

		public override void SetConsent( bool consented )
		{
		}

        public override void LoadBanner()
        {
        }

		public override void DestroyBanner()
		{
        }


        #region Event Handlers
        /// <summary>
        /// These handlers take no arguments and only forward to the matching base class callbacks.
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
			// Always passes an empty string to the base close handler, so the handler must accept
			// an empty value.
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

		private void RewardedVideoAvailabilityChangedEvent( bool available )
		{
			OnRewardedVideoAvailabilityChanged(available);
		}
		#endregion
	}
}
