/*
 * Boots the game by supplying the project's steps to the shared Bootstrap base. Each override
 * touches or configures one singleton: server, settings, save data, products, player or ads.
 * AmmendInitList adds the quest system and the audio manager to the inherited init list. Start
 * fetches levels and palettes, opens the first screen, starts the music and runs the consent
 * coroutine, which waits for game settings before passing consent to ads. It also keeps a count of
 * days played in save data.
 */
using System.Collections;
using UnityEngine;
using Core.Utils;
using Core.GDPR;
using Core;
using Core.Audio;
using Core.Ads;
using UI.Popups;
using UI;

public class HoopSmashBootstrap : Bootstrap
{
    private const string LAST_DAY_PLAYED = "LAST_DAY_PLAYED";
    private const string GDPR_DATA = "GDPR/GDPRData";

    [SerializeField]
    private GameObject m_audioManager;
    
    protected override void Init()
    {
        base.Init();
    }

    private void QuestSystemInitialized()
    {
        
    }

    protected override void InitCrossPromotionInterstitialsAndBanners()
    {
        CrossPromotionInterstitialPopup.ConfigureCrossPromotionAds(CrossPromotionLocations.INTERSTITIAL, CrossPromotionLocations.BOOT_INTERS);
        CrossPromotionBanner.ConfigureCrossPromotionBannerAds(CrossPromotionLocations.BANNER);
    }

    protected override void InitAdsCanShowInterstitial()
    {
        // The delegate passes only when the global start delays and ad cooldowns have elapsed and
        // the location has an entry whose canShow is set. A location with no entry gets false.
        MonoSingleton<AdsManager>.Instance.SetCanShowIntersitialAtLocationDelegate(HoopSmashGameSettingsManager.CanShowInterstitialAtLocation);
    }

    protected override void InitServer()
    {
        HoopSmashServer.Instance.Touch();
    }

    protected override void InitGameSettings()
    {
        HoopSmashGameSettingsManager.Instance.Touch();
    }

    protected override void InitSaveDataManager()
    {
        HoopSmashSaveManager.Instance.Touch();
    }

    protected override void InitProductManager()
    {
        MonoSingleton<Evrario.Market.ProductManager>.Instance.RegisterProducts(new HoopSmashProducts());
    }
    
    private void InitQuestSystem()
    {
        Evrario.QuestSystemEvrario.Initialize();
    }

    protected override void InitPlayerHandler()
    {
        MonoSingleton<PlayerHandler>.Instance.Touch();
    }

    protected override void SetupBannerAdsEnabled()
    {
        MonoSingleton<AdsManager>.Instance.EnableBannerAds(true);
    }

    protected override void CheckProjectEnableSlowDeviceCheck()
    {
        base.CheckProjectEnableSlowDeviceCheck();
    }

    protected override void AmmendInitList()
    {
        // Appends to the inherited list rather than replacing it, so the base steps stay in place.
        m_initList.Add(InitQuestSystem);
        m_initList.Add(InitAudioManager);
    }

    private void InitLevelServer()
    {        
    }

    private void InitHoopSmashThemeUtils()
    {
    }

    private void InitAudioManager()
    {
        MonoSingleton<AudioManager>.Instance.Touch();
    }

    protected override void Awake()
    {
        base.Awake();
    }

    protected override void Start()
    {
        base.Start();

        MonoSingleton<LevelManager>.Instance.FetchLevels();
        MonoSingleton<PaletteManager>.Instance.FetchPalettes();

        // A player who has not finished the first-time flow skips the start screen and goes
        // straight to the game screen.
        if (FTUE.GetDone())
        {
            // Start Screen
            HoopSmashScreenManager.PushScreen(HoopSmashScreenManager.Screen.START_SCREEN);
        }
        else
        {
            HoopSmashScreenManager.PushScreen(HoopSmashScreenManager.Screen.GAME_SCREEN);
        }


        MonoSingleton<AudioManager>.Instance.Play(AudioClips.BGM, 1);
        

        StartCoroutine(ShowGDPRPopup());

        CheckNumberOfDaysPlayed();

        MonoSingleton<HoopSmashThemeUtils>.Instance.Touch();
        MonoSingleton<Analytics>.Instance.Touch();
    }

    /// <summary>
    /// Once the settings are in, shows the consent notice while no answer is saved for its version;
    /// the boot goes on when it closes.
    /// </summary>
    private IEnumerator ShowGDPRPopup()
    {
        while (!HoopSmashGameSettingsManager.Instance.HasSettings())
        {
            // Each frame without settings asks for them again. The loop ends only when HasSettings
            // reports true, so neither the popup nor ContinueBoot runs before settings exist.
            HoopSmashGameSettingsManager.Instance.GetGameSettings();
            yield return null;
        }

        GDPRData data = Resources.Load<GDPRData>(GDPR_DATA);
        // Consent is stored per notice version. A zero or missing "time_agreed_" stamp for the
        // current version means no answer was recorded, so a new version asks again.
        if (SaveDataManager.GetLong("time_agreed_" + data.version, 0) == 0)
        {
            PopUpGDPR popup = PopupBase.ShowPopup<PopUpGDPR>(PopUpGDPR.PREFAB_NAME);
            // The popup's result is ignored here; ContinueBoot reads the saved answer for the
            // version instead.
            popup.SetCallback(result => ContinueBoot(data));
            popup.Configure(data);
        }
        else
        {
            ContinueBoot(data);
        }
    }

    private void ContinueBoot(GDPRData data)
    {
        // Ads get consent only if "agreed_" plus the version was saved as true; a missing value
        // counts as no consent.
        MonoSingleton<AdsManager>.Instance.SetConsent(SaveDataManager.GetBool("agreed_" + data.version, false));

        CrossPromotionInterstitialPopup.TryShowBootPromotionInterstitial();

        // Set the RateApp popup Logic
        MonoSingleton<RateAppManager>.Instance.SetPopupScreen(ScreenID.START_SCREEN);
    }

    /// <summary>
    /// Saves on how many days the player has played the game
    /// </summary>
    private void CheckNumberOfDaysPlayed()
    {
        const string DAYS_PLAYED_STRING = "NUMBER_OF_DAYS_PLAYED";

        int savedNumberOfDays = SaveDataManager.GetInt(DAYS_PLAYED_STRING, 0);

        if (savedNumberOfDays == 0)
        {
            SetQuestData(1);
        }
        else
        {
            // With no stored stamp the default is the current time, which gives a zero gap and no
            // increment.
            long tempLastTimePlayed = SaveDataManager.GetLong(LAST_DAY_PLAYED, Date.GetEpochTimeMills());
            System.DateTime lastTimePlayedDateTime = TimeUtils.GetDateTimeFromEpochTime(tempLastTimePlayed);

            System.DateTime tempNow = System.DateTime.Now;
            // TimeSpan.Days counts whole 24-hour spans, not calendar days: 30 hours since the
            // stamp gives 1 and increments the count, while 23 hours gives 0. The stamp moves only
            // when the count grows, so several launches within a day of it count once.
            if ((tempNow - lastTimePlayedDateTime).Days >= 1)
            {
                SetQuestData(savedNumberOfDays + 1);
            }
        }
    }

    private void SetQuestData(int daysPlayed)
    {
        const string DAYS_PLAYED_STRING = "NUMBER_OF_DAYS_PLAYED";

        // Saves the count together with a fresh millisecond epoch stamp, which the next launch
        // compares against.
        SaveDataManager.SetInt(DAYS_PLAYED_STRING, daysPlayed);
        SaveDataManager.SetLong(LAST_DAY_PLAYED, Core.Utils.Date.GetEpochTimeMills());
    }
}
