/*
 * Holds build-time settings as string constants. These are ad unit ids split by QA or LIVE, by
 * format (reward, interstitial, banner) and by platform, plus app keys, package names, attribution
 * keys, a CDN host and the ad provider chosen per format. Each value is const and so is baked into
 * every caller at compile time, which means edits take effect only after dependent code is
 * rebuilt.
 */
namespace Core.Utils
{
    public static class EmbededCoreConfig
    {
    	public const string QA_ADMOB_AD_UNIT_REWARD_ANDROID				= "YOUR_QA_AD_UNIT_REWARD_ANDROID";
     	public const string QA_ADMOB_AD_UNIT_REWARD_IOS					= "YOUR_QA_AD_UNIT_REWARD_IOS";
     	public const string SUPERSONIC_APP_KEY_AMAZON					= "";
     	/// <summary>
     	/// The provider for each ad format is a name string; interstitial, reward and banner all
     	/// name the same provider, and playable has its own constant.
     	/// </summary>
     	public const string ADS_INTERSTITIAL_PROVIDER					= "IronSource";
     	/// <summary>
     	/// Identical to ANDROID_PACKAGE_NAME; editing one of them does not change the other.
     	/// </summary>
     	public const string IOS_PACKAGE_NAME							= "com.samplegames.hoopsmash";
     	public const string LIVE_ADMOB_AD_UNIT_BANNER_ANDROID			= "YOUR_LIVE_AD_UNIT_BANNER_ANDROID";
     	public const string ANDROID_PACKAGE_NAME						= "com.samplegames.hoopsmash";
     	public const string LIVE_ADMOB_AD_UNIT_BANNER_IOS				= "YOUR_LIVE_AD_UNIT_BANNER_IOS";
     	public const string SUPERSONIC_APP_KEY_ANDROID					= "YOUR_SUPERSONIC_APP_KEY_ANDROID";
     	public const string QA_ADMOB_AD_UNIT_INTERSTITIAL_ANDROID		= "YOUR_QA_AD_UNIT_INTERSTITIAL_ANDROID";
     	public const string QA_ADMOB_AD_UNIT_INTERSTITIAL_IOS			= "YOUR_QA_AD_UNIT_INTERSTITIAL_IOS";
     	/// <summary>
     	/// Holds only a host name, with no scheme or path.
     	/// </summary>
     	public const string CLOUDFRONT_URL								= "cdn.samplegames.example";
     	public const string TENJIN_KEY									= "YOUR_TENJIN_KEY";
     	public const string ITUNES_APP_ID								= "YOUR_ITUNES_APP_ID";
     	public const string NATIVE_SHARE_LINK							= " hi ";
     	public const string QA_ADMOB_AD_UNIT_BANNER_IOS					= "YOUR_QA_AD_UNIT_BANNER_IOS";
     	public const string QA_ADMOB_AD_UNIT_BANNER_ANDROID				= "YOUR_QA_AD_UNIT_BANNER_ANDROID";
     	public const string LIVE_ADMOB_AD_UNIT_REWARD_ANDROID			= "YOUR_LIVE_AD_UNIT_REWARD_ANDROID";
     	public const string ADS_PLAYABLE_PROVIDER						= "";
     	public const string LIVE_ADMOB_AD_UNIT_REWARD_IOS				= "YOUR_LIVE_AD_UNIT_REWARD_IOS";
     	public const string ADS_REWARD_PROVIDER							= "IronSource";
     	public const string LIVE_ADMOB_AD_UNIT_INTERSTITIAL_IOS			= "YOUR_LIVE_AD_UNIT_INTERSTITIAL_IOS";
     	public const string SUPERSONIC_APP_KEY_IOS						= "YOUR_SUPERSONIC_APP_KEY_IOS";
     	public const string LIVE_ADMOB_AD_UNIT_INTERSTITIAL_ANDROID		= "YOUR_LIVE_AD_UNIT_INTERSTITIAL_ANDROID";
     	public const string ADS_BANNER_PROVIDER							= "IronSource";
     	public const string APPSFLYER_DEV_KEY							= "YOUR_APPSFLYER_DEV_KEY";

    }
}
