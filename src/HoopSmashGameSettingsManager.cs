using Core.Ads;
using Core.Utils;
using Core.Events;
using Evrario;
using Evrario.Data;
using LanneVik;
using UnityEngine;

/// <summary>
/// Holds the current game settings and methods for retrieving individual settings
/// </summary>
public class HoopSmashGameSettingsManager : GameSettingsManager
{
    #region - CONSTS -

    public const string INTERSTITAL_GAMEOVER = "interstitial_gameover";

    public const string REWARD_FACECAPTURE = "reward_facecapture";

    #endregion

    #region - VARIABLES - 

    /// <summary>
    /// These hold epoch milliseconds of the last shown ad, not durations; at zero the cooldown
    /// checks pass at once.
    /// </summary>
    private static long s_timeSinceLastRewardAd;
    private static long s_timeSinceLastInterstitial;

    #endregion

    #region - PROPERTIES -

    /// <summary>
    /// Returns the Instance of HoopSmashGameSettingsManager
    /// </summary>
    public static HoopSmashGameSettingsManager Instance
    {
        get
        {
            return MonoSingleton<GameSettingsManager>.GetTypedInstance<HoopSmashGameSettingsManager>();
        }
    }

    #endregion

    #region - PROTECTED METHODS -

    /// <summary>
    /// Both interstitials and cross promotion ads reset the same interstitial cooldown clock.
    /// </summary>
    protected override void Initialize()
    {
        m_gameSettings = new HoopSmashServerObject.HoopSmashGameSettings();

        AdEvents.RewardAdShown += UpdateLastRewardAdTime;

        AdEvents.InterstitialAdShown += UpdateLastInterstialAdTime;

        AdEvents.CrossPromotionAdShown += UpdateLastInterstialAdTime;

    }
    #endregion

    #region - Public Methods - 

    public HoopSmashServerObject.HoopSmashGameSettings GetGameSettings()
    {
        return (HoopSmashServerObject.HoopSmashGameSettings)base.GetGameSettings();
    }


    /* AD Settings */

    /// <summary>
    /// Check if the game can show an ad at all
    /// </summary>
    /// <returns></returns>
    public static bool CanShowAnyInterstitial()
    {
        HoopSmashServerObject.HoopSmashGameSettings gameSettings = Instance.GetGameSettings();

        //Make sure we get the right ad settings
        GameSettings.AdSettings adSettings = gameSettings.adSettings;

        long currentTime = Core.Utils.Date.GetEpochTimeMills();
        // Measured from app start in milliseconds, so the start delays restart on every launch.
        long milliSecondsSinceAppStarted = (long)(Time.realtimeSinceStartup * 1000);

        int timesHasBooted = MonoSingleton<Core.UseStatsManager>.Instance.GetNumberOfBoots();

        //Check we have passed the current game start timer and the app interstitial start timer is complete
        bool timeCheck = milliSecondsSinceAppStarted > adSettings.interstitialStartDelay && (timesHasBooted > 1 || milliSecondsSinceAppStarted > adSettings.firstTimeInterstitialStartDelay);

        //Make sure we have passed the current reward ad interstitial time
        bool rewardAdTime = currentTime - s_timeSinceLastRewardAd > adSettings.rewardAdInterstitialCooldown;
        // All three timers compare millisecond values, so server cooldowns must be given in
        // milliseconds.
        bool InterstitialTime = currentTime - s_timeSinceLastInterstitial > adSettings.interstitialGlobalCoolDown;

        return timeCheck && rewardAdTime && InterstitialTime;
    }

    /// <summary>
    /// Check if there is an interstitial at this location and it can be played
    /// </summary>
    /// <param name="location"></param>
    /// <returns></returns>
    public static bool CanShowInterstitialAtLocation(string location)
    {
        if (CanShowAnyInterstitial())
        {
            HoopSmashServerObject.HoopSmashGameSettings gameSettings = Instance.GetGameSettings();

            //Make sure we get the right ad settings
            GameSettings.AdSettings adSettings = gameSettings.adSettings;

            // The first entry matching the location decides; an unlisted location never shows an
            // interstitial.
            for (int i = 0; i < adSettings.interstitialLocationSettings.Length; i++)
            {
                if (adSettings.interstitialLocationSettings[i].location == location)
                {
                    return adSettings.interstitialLocationSettings[i].canShow;
                }
            }
        }

        return false;
    }

    private void UpdateLastInterstialAdTime()
    {
        s_timeSinceLastInterstitial = Core.Utils.Date.GetEpochTimeMills();
    }

    public static void UpdateLastRewardAdTime()
    {
        s_timeSinceLastRewardAd = Core.Utils.Date.GetEpochTimeMills();
    }

    public void OnApplicationPause(bool paused)
    {
        // Local notifications are scheduled when the app goes to the background and all of them
        // are cancelled on resume, so none fire while playing.
        if (paused == true)
        {
            if (m_gameSettings.pushNotificationInfos != null)
            {
                for (int i = 0; i < m_gameSettings.pushNotificationInfos.Length; i++)
                {
                    // Title and message are localisation keys resolved at pause time, so the text
                    // uses the language current when the app is paused.
                    Core.LocalPushNotification.SendLocalPushNotification(m_gameSettings.pushNotificationInfos[i].timeInMilliSeconds, Core.Localisation.TextManager.Get(m_gameSettings.pushNotificationInfos[i].title), Core.Localisation.TextManager.Get(m_gameSettings.pushNotificationInfos[i].message), string.Empty);
                }
            }
        }
        else
        {
            Core.LocalPushNotification.CancelAllLocalNotifications();
        }
    }

    #endregion
}
