using System;
using System.Linq;
using Core.Ads;
using Core.Utils;
using Core.XP;
using Evrario;
using Evrario.Utils;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class AdsTests : GameTest
{
    /// <summary>
    /// The game-over location that the gating tests query.
    /// </summary>
    private const string GAMEOVER = HoopSmashGameSettingsManager.INTERSTITAL_GAMEOVER;


    /// <summary>
    /// Boots against the backend and waits for its live settings (a new player gets them twice: at
    /// start and once created). The cooldown clocks are static and may hold ads shown by earlier
    /// tests, so the cooldowns are switched off until a test sets them.
    /// </summary>
    private LanneVik.GameSettings.AdSettings BootWithSettings(int settingsUpdates)
    {
        // GameSettingsUpdated is static, so the counting handler is removed once the wanted number
        // of updates has arrived; otherwise it would keep counting into later boots.
        int updates = 0;
        Action handler = () => updates++;
        EvrarioEvents.GameSettingsUpdated += handler;
        Boot();
        HoopSmashGameSettingsManager.Instance.GetGameSettings();
        RunUntil(() => updates == settingsUpdates);
        EvrarioEvents.GameSettingsUpdated -= handler;

        LanneVik.GameSettings.AdSettings adSettings = HoopSmashGameSettingsManager.Instance.GetGameSettings().adSettings;
        adSettings.rewardAdInterstitialCooldown = -1;
        adSettings.interstitialGlobalCoolDown = -1;
        return adSettings;
    }

    [Fact]
    public void APaidShieldPlaysItsVideoAndGivesTheShield()
    {
        // The second boot starts with the flag already saved by the first, so the press below
        // leads to the video path.
        Boot();
        SaveDataManager.SetBool("HAS_USED_SHIELD_BEFORE", true);
        Boot();

        UnityEngine.Object.FindObjectOfType<GameScreen>().OnShieldButtonPressed();
        // Right after the press there is no shield yet; it only arrives after the video completes
        // over later frames.
        Assert.False(MonoSingleton<LevelManager>.Instance.DoesPlayerHaveShield());
        RunUntil(() => MonoSingleton<LevelManager>.Instance.DoesPlayerHaveShield());
    }

    [Fact]
    public void NextShowsAnInterstitialEverySecondPressAndTheRaterEveryThirdUntilRated()
    {
        BootWithSettings(2);
        SaveDataManager.SetBool(BucketXP.HAS_SEEN_FTUE, true);
        // These counters are static and may hold presses from earlier tests, so they start again
        // from zero.
        XRHandler.InterstitialCounter = 0;
        XRHandler.RateCounter = 0;
        AndroidInAppReview.Requests.Clear();

        int[] interstitials = new int[6];
        int[] reviews = new int[6];
        for (int i = 0; i < 6; i++)
        {
            // Each round ends a level, gives one frame to handle that, presses Next, and runs two
            // frames; the interstitials of a round are the rise in logged "Unity Interstitial
            // Shown" events across the press.
            GameEvents.SendHitFinishEvent();
            EngineHost.Frame();
            int before = Facebook.Unity.FB.LoggedEvents.Count(e => e == "Unity Interstitial Shown");
            GameObject.Find("NextButton").GetComponent<Button>().onClick.Invoke();
            EngineHost.Frame();
            EngineHost.Frame();
            interstitials[i] = Facebook.Unity.FB.LoggedEvents.Count(e => e == "Unity Interstitial Shown") - before;
            reviews[i] = AndroidInAppReview.Requests.Count;
        }

        // Interstitials come on presses 2, 4 and 6. Reviews is a running total, so 0,0,1,1,1,1
        // means a single request at the third press and none after it, once HasRated is stored as
        // 1.
        Assert.Equal(new[] { 0, 1, 0, 1, 0, 1 }, interstitials);
        Assert.Equal(new[] { 0, 0, 1, 1, 1, 1 }, reviews);
        Assert.Equal(1, PlayerPrefs.GetInt("HasRated", 0));
    }

    [Fact]
    public void OfflineTheShieldShowsTheNoConnectionPopup()
    {
        Boot();
        // Reachability is cut only after the boot, so the game starts online and finds the network
        // gone at the press.
        EngineHost.Reachability = NetworkReachability.NotReachable;
        UnityEngine.Object.FindObjectOfType<GameScreen>().OnShieldButtonPressed();
        EngineHost.Frame();

        // One frame is enough for exactly one no-connection popup, and no shield is granted.
        Assert.Single(UnityEngine.Object.FindObjectsOfType<PopupNoConnection>());
        Assert.False(MonoSingleton<LevelManager>.Instance.DoesPlayerHaveShield());
    }

    [Fact]
    public void InterstitialsWaitForTheStartDelaysAndShowOnlyWhereTheirLocationAllows()
    {
        LanneVik.GameSettings.AdSettings adSettings = BootWithSettings(2);
        Assert.False(HoopSmashGameSettingsManager.CanShowInterstitialAtLocation(GAMEOVER));
        // Time moves in single large frames: 61 s here, then 120 s more for 181 s in all, which
        // the cooldown test below also waits before its first interstitial.
        EngineHost.Frame(61f);
        // Past the start delay, the first boot still waits for its own longer delay.
        Assert.False(HoopSmashGameSettingsManager.CanShowInterstitialAtLocation(GAMEOVER));
        EngineHost.Frame(120f);
        Assert.True(HoopSmashGameSettingsManager.CanShowInterstitialAtLocation(GAMEOVER));

        // A name with no matching location setting is refused. Turning off canShow on the first
        // entry also refuses game over, so that entry is the game-over location.
        Assert.False(HoopSmashGameSettingsManager.CanShowInterstitialAtLocation("interstitial_elsewhere"));
        adSettings.interstitialLocationSettings[0].canShow = false;
        Assert.False(HoopSmashGameSettingsManager.CanShowInterstitialAtLocation(GAMEOVER));

        // A later boot waits only for the start delay.
        BootWithSettings(1);
        // This boot expects one settings update because the player made by the first boot already
        // exists, and 61 s is then enough.
        EngineHost.Frame(61f);
        Assert.True(HoopSmashGameSettingsManager.CanShowInterstitialAtLocation(GAMEOVER));
    }

    [Fact]
    public void TheGameOverInterstitialWaitsOutTheGlobalAndRewardAdCooldowns()
    {
        LanneVik.GameSettings.AdSettings adSettings = BootWithSettings(2);
        EngineHost.Frame(181f);

        bool resumed = false;
        // The resume callback is not run at once for a shown interstitial; it runs only after the
        // ad has played over later frames.
        AdsManager.Instance.TryToShowInterstitial(GAMEOVER, () => resumed = true);
        Assert.False(resumed);
        RunUntil(() => resumed);

        // Just shown: the global cooldown holds the next one back, and the caller resumes at once.
        adSettings.interstitialGlobalCoolDown = 45000;
        resumed = false;
        AdsManager.Instance.TryToShowInterstitial(GAMEOVER, () => resumed = true);
        Assert.True(resumed);
        // The global cooldown is switched off again so that only the reward-ad cooldown can block
        // the check below.
        adSettings.interstitialGlobalCoolDown = -1;

        AdsManager.VideoResult? result = null;
        AdsManager.Instance.ShowUserRequestedAd(r => result = r, "shield_reward");
        RunUntil(() => result == AdsManager.VideoResult.Finished);
        Assert.True(HoopSmashGameSettingsManager.CanShowInterstitialAtLocation(GAMEOVER));
        // At -1 the rewarded video that just finished did not block game over; once its cooldown
        // is set, the same recent rewarded video holds the interstitial back.
        adSettings.rewardAdInterstitialCooldown = 90000;
        Assert.False(HoopSmashGameSettingsManager.CanShowInterstitialAtLocation(GAMEOVER));
    }
}
