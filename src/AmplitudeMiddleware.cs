/// <summary>
/// Defines analytics event names as string constants. The first class groups ad events by network
/// (Admob, FB, Unity, CrossPromo) and by format, with click, cancel, shown and loaded states. It
/// also names app-launch, level, rating and file-download events, and the second class names event
/// parameters. The string values are the names themselves, so renaming an identifier changes
/// nothing in the text while editing a value does. Because these are const, the values are compiled
/// into callers, which must be rebuilt to pick up a change.
/// </summary>
public static class XRAppEventName
{
	public const string AdmobRewardVideoClicked = "Admob Reward Click";
	/// <summary>
	/// Ad identifiers ending in Close or Cancel hold values ending in Cancelled, so match recorded
	/// events by value rather than by identifier wording.
	/// </summary>
	public const string AdmobRewardVideoClose = "Admob Reward Cancelled";
	public const string AdmobRewardVideoShown = "Admob Reward Shown";
	public const string AdmobRewardVideoLoaded = "Admob Reward Loaded";
	/// <summary>
	/// Only the Admob and Unity reward groups have a full-view event; the other groups have none.
	/// </summary>
	public const string AdmobRewardVideoFullView = "Admob Reward FullView";
	public const string AdmobInterstitialClicked = "Admob Interstitial Click";
	public const string AdmobInterstitialClose = "Admob Interstitial Cancelled"; 
	public const string AdmobInterstitialShown = "Admob Interstitial Shown";
	public const string AdmobInterstitialLoaded = "Admob Interstitial Loaded";
	public const string AdmobBannerClicked = "Admob Banner Click";
	public const string AdmobBannerClose = "Admob Banner Cancelled";
	public const string AdmobBannerShown = "Admob Banner Shown";
	public const string AdmobBannerLoaded = "Admob Banner Loaded";
	public const string FBRewardVideoClicked = "FB Reward Click";
	public const string FBRewardVideoCancel = "FB Reward Cancelled";
	public const string FBRewardVideoShown = "FB Reward Shown";
	public const string FBRewardVideoLoaded = "FB Reward Loaded";
	public const string FBInterstitialClicked = "FB Interstitial Click";
	public const string FBInterstitialCancel = "FB Interstitial Cancelled";
	public const string FBInterstitialdShown = "FB Interstitial Shown";
	public const string FBInterstitialLoaded = "FB Interstitial Loaded";
	public const string FBBannerClicked = "FB Banner Click";
	public const string FBBannerCancel = "FB Banner Cancelled";
	public const string FBBannerShown = "FB Banner Shown";
	public const string FBBannerLoaded = "FB Banner Loaded";
	public const string UnityRewardVideoClicked = "Unity Reward Click";
	public const string UnityRewardVideoCancel = "Unity Reward Cancelled";
	public const string UnityRewardVideoShown = "Unity Reward Shown";
	public const string UnityRewardVideoLoaded = "Unity Reward Loaded";
	public const string UnityRewardVideoFullView = "Unity Reward Full View";
	public const string UnityInterstitialVideoClicked = "Unity Interstitial Click";
	public const string UnityInterstitialVideoCancel = "Unity Interstitial Cancelled";
	public const string UnityInterstitialdVideoShown = "Unity Interstitial Shown";
	public const string UnityInterstitialVideoLoaded = "Unity Interstitial Loaded";
	public const string CrossPromoInterstitialClicked = "CrossPromo Interstitial Click";
	public const string CrossPromoInterstitialCancel = "CrossPromo Interstitial Cancelled";
	public const string CrossPromoInterstitialShown = "CrossPromo Interstitial Shown";
	public const string CrossPromoNotAvailable = "CrossPromo NotAvailable";
	public const string GameAlreadyInstalled = "Game Already Installed";
	public const string CrossPromoImageClicked = "CrossPromo Image Click";
	public const string CrossPromoImageShown = "CrossPromo Image Shown";
	public const string CrossPromoVideoClicked = "CrossPromo Video Click";
	public const string CrossPromoVideoShown = "CrossPromo Video Shown";
	/// <summary>
	/// Holds the same text as XRAppEventParameterName.RateNotGiven, so an event and a parameter
	/// share this value.
	/// </summary>
	public const string RateCancel = "Not Rated";
	/// <summary>
	/// Uses an fb_mobile_ value like ActivatedApp, unlike the readable labels used elsewhere in
	/// this class.
	/// </summary>
	public const string AppInstall = "fb_mobile_first_app_launch";
	public const string GameFinish = "Level Cleared";
	public const string GameFail = "Level Fail";
	public const string GameStarted = "Level Begin";
	public const string ActivatedApp = "fb_mobile_activate_app";
	public const string FilesDownloadedSuccessfully = "Files Downloaded";
	public const string FilesDownloadFail = "Files Downloading Fail";
}

/// <summary>
/// Holds parameter names, not event names; only Level uses the fb_ form, while the others are
/// readable labels.
/// </summary>
public static class XRAppEventParameterName
{
	public const string Level = "fb_level";
	public const string Log = "Log";
	public const string AdClicked = "Ad Clicked";
	public const string AdClosed = "Ad Closed";
	public const string AdShown = "Ad Displayed";
	public const string RateGiven = "Rated";
	public const string RateNotGiven = "Not Rated";
	public const string CrossPromoAlreadyInstalled = "Crosspromo Already Installed";
}
