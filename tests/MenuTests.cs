/*
 * Exercises the start screen's micro menu: the settings toggles, the email and rate buttons, the
 * missions badge, notifications on pause and the saved audio switches. This class's
 * BootAgainstBackend reloads the Main scene itself instead of calling Boot, so it can set
 * vibration support before the scene loads. Unlike Boot, it does not clear the quest field and
 * always points at the test backend. Menu paths are resolved under the MicroMenuWidget, and this
 * class's Tap looks buttons up by those paths. Persistence is checked by rebooting on the same
 * data folder.
 */
using System.IO;
using Assets.SimpleAndroidNotifications;
using Core.Audio;
using Core.Utils;
using Core.XP;
using Evrario;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class MenuTests : GameTest
{

    /// <summary>
    /// Boots against the backend until the player and the game settings are there.
    /// </summary>
    private void BootAgainstBackend(bool supportsVibration = true)
    {
        EngineHost.Reset();
        // This is set before the scene loads, so the haptic toggle is built with it.
        SystemInfo.supportsVibration = supportsVibration;
        Resources.Load<ServerSettings>("Settings/Server").url = m_backend.Url;
        EngineHost.LoadScene("Main");
        EngineHost.Frame();
        RunUntil(() => PlayerHandler.Instance.GetPlayerID() != "" && HoopSmashGameSettingsManager.Instance.HasSettings());
    }

    private void BootToStartScreen(bool supportsVibration = true)
    {
        // The first boot always has vibration on; only the second, after the tutorial flag is
        // saved, uses the requested value.
        BootAgainstBackend();
        SaveDataManager.SetBool(BucketXP.HAS_SEEN_FTUE, true);
        BootAgainstBackend(supportsVibration);
    }

    private static GameObject Menu(string path)
    {
        // The path is relative to the menu widget, for example Settings/SoundToggle/Off.
        // transform.Find also finds inactive children.
        return Object.FindObjectOfType<MicroMenuWidget>().transform.Find(path).gameObject;
    }

    /// <summary>
    /// new hides GameTest.Tap, so calls in this class find buttons by menu path instead of by
    /// scene-wide name.
    /// </summary>
    private static new void Tap(string path)
    {
        Menu(path).GetComponent<Button>().onClick.Invoke();
        EngineHost.Frame();
    }

    private static void OpenSettings()
    {
        Tap("Menu/SettingsButton");
        // The panel switch is not immediate, so this polls until Settings is active and Menu is
        // not.
        RunUntil(() => Menu("Settings").activeSelf && !Menu("Menu").activeSelf);
    }

    private static AudioSource MusicChannel()
    {
        // The music source is chosen by the CHANNEL_MUSIC index into the manager's child sources,
        // so it depends on their order.
        return AudioManager.Instance.GetComponentsInChildren<AudioSource>()[AudioManager.CHANNEL_MUSIC];
    }

    [Fact]
    public void TheSettingsToggleSoundMusicAndHapticsAndTheChoicesOutliveARestart()
    {
        BootToStartScreen();
        OpenSettings();

        Tap("Settings/SoundToggle");
        // Turning sound off also mutes the background source and shows the toggle's Off child.
        Assert.True(!SoundManager.IsSoundOn && SoundManager.Instance.bgSource.mute && Menu("Settings/SoundToggle/Off").activeSelf);
        Tap("Settings/SoundToggle");
        Assert.True(SoundManager.IsSoundOn && !SoundManager.Instance.bgSource.mute);

        Tap("Settings/MusicToggle");
        Assert.True(!AudioManager.Instance.MusicEnabled && MusicChannel().mute && Menu("Settings/MusicToggle/Off").activeSelf);
        Tap("Settings/HapticToggle");
        Assert.True(!HapticFeedbackManager.Instance.HapticEnabled && Menu("Settings/HapticToggle/Off").activeSelf);

        Tap("Settings/CloseButton");
        RunUntil(() => Menu("Menu").activeSelf && !Menu("Settings").activeSelf);

        BootAgainstBackend();
        // Music and haptics stay off after the reboot, and their toggles show Off. Sound was
        // turned back on, so it is not checked.
        Assert.True(!AudioManager.Instance.MusicEnabled && MusicChannel().mute && !HapticFeedbackManager.Instance.HapticEnabled);
        OpenSettings();
        Assert.True(Menu("Settings/MusicToggle/Off").activeSelf && Menu("Settings/HapticToggle/Off").activeSelf);
    }

    [Fact]
    public void TheEmailOpensAMailtoWithTheGameNameAndPlayerIdAndOfflineShowsTheNoConnectionPopup()
    {
        BootToStartScreen();
        OpenSettings();

        Tap("Settings/EmailButton");
        // Subject and body are percent-encoded: %20 is a space, %3A a colon and %0A a newline. The
        // player ID goes in the body.
        Assert.Equal(new[] { "mailto:feedback@example.com?subject=Hoop%20Smash%20feedback&body=Player%20ID%3A%20"
            + PlayerHandler.Instance.GetPlayerID() + "%0A%0A" }, EngineHost.OpenedUrls);

        EngineHost.Reachability = NetworkReachability.NotReachable;
        Tap("Settings/EmailButton");
        Assert.NotNull(Object.FindObjectOfType<PopupNoConnection>());
        // Offline, the button shows the no-connection popup and opens nothing, so only the first
        // URL is recorded.
        Assert.Single(EngineHost.OpenedUrls);
    }

    [Fact]
    public void TheRateButtonAsksForAReviewOnlyUntilThePlayerHasRated()
    {
        BootToStartScreen();
        OpenSettings();
        // The count is taken relative to earlier requests. The first tap asks once and sets
        // HasRated, and the second adds nothing.
        int requests = AndroidInAppReview.Requests.Count;

        Tap("Settings/RateButton");
        RunUntil(() => PlayerPrefs.GetInt("HasRated", 0) == 1);
        Tap("Settings/RateButton");
        EngineHost.Frame();
        Assert.Equal(requests + 1, AndroidInAppReview.Requests.Count);
    }

    [Fact]
    public void TheHapticToggleIsHiddenOnADeviceWithoutVibration()
    {
        BootToStartScreen(false);
        OpenSettings();
        Assert.False(Menu("Settings/HapticToggle").activeSelf);
    }

    [Fact]
    public void TheMissionBadgeShowsTheNewMissionCountAndItsBubbleOnceAndBallsClearsItAndOpensTheCustomiseScreen()
    {
        BootToStartScreen();
        Assert.False(Menu("Menu/BallsButton/Badge").activeSelf);
        SaveDataManager.SetInt("NEW_COMPLETED_MISSIONS_COUNT", 2);
        SaveDataManager.SetBool("NEW_COMPLETED_MISSIONS", true);

        // The count fills the badge and the flag shows the bubble. The bubble then hides by
        // itself, and on the next boot only the badge remains.
        Boot();
        EngineHost.Frame();
        Assert.True(Menu("Menu/BallsButton/Badge").activeSelf && Menu("Menu/BallsButton/Bubble").activeSelf);
        Assert.Equal("2", Menu("Menu/BallsButton/Badge/Number").GetComponent<Text>().text);
        RunUntil(() => !Menu("Menu/BallsButton/Bubble").activeSelf);

        Boot();
        EngineHost.Frame();
        Assert.True(Menu("Menu/BallsButton/Badge").activeSelf && !Menu("Menu/BallsButton/Bubble").activeSelf);

        bool opened = false;
        GameEvents.BasicDelegate handler = () => opened = true;
        GameEvents.CustomiseScreenOpened += handler;
        GameObject badge = Menu("Menu/BallsButton/Badge");
        Tap("Menu/BallsButton");
        GameEvents.CustomiseScreenOpened -= handler;
        // Tapping Balls raises CustomiseScreenOpened, hides the badge and opens the customise
        // screen.
        Assert.True(opened && !badge.activeSelf);
        Assert.NotNull(Object.FindObjectOfType<HoopSmashCustomiseScreen>());
    }

    [Fact]
    public void PauseSchedulesTheLocalisedNotificationsAndResumeCancelsThem()
    {
        BootAgainstBackend();
        // Notifications is a static record, so it is cleared after the boot.
        NotificationManager.Notifications.Clear();

        EngineHost.Pause(true);
        Assert.Equal(2, NotificationManager.Notifications.Count);
        // Pausing schedules two notifications, one and three days out (86400 s and 259200 s).
        Assert.EndsWith("in 86400s: Hoop Smash - The rings are spinning. Come back and smash them!", NotificationManager.Notifications[0]);
        Assert.EndsWith("in 259200s: Hoop Smash - New levels are waiting for you.", NotificationManager.Notifications[1]);

        EngineHost.Pause(false);
        // Resuming appends a cancel-all entry after the two scheduled ones.
        Assert.Equal("cancel all", NotificationManager.Notifications[2]);
    }

    [Fact]
    public void TheMusicStartsAtBootAndTheAudioSwitchesAreSavedAndLoaded()
    {
        // The audio switches are saved in the test's own data folder.
        string file = Path.Combine(m_dataPath, "audio_settings.txt");
        BootAgainstBackend();
        Assert.True(MusicChannel().isPlaying && MusicChannel().clip.name == AudioClips.BGM);
        Assert.True(AudioManager.Instance.AudioEnabled && AudioManager.Instance.MusicEnabled && AudioManager.Instance.SFXEnabled);

        AudioManager.Instance.SetSFXEnable(false);
        // Turning SFX off alone writes nothing. The music call with true writes all three keys,
        // with sfx_key already 0.
        Assert.False(File.Exists(file));
        AudioManager.Instance.SetMusicEnable(false, true);
        Assert.Equal(new[] { "audio_key=1", "music_key=0", "sfx_key=0" }, File.ReadAllLines(file));
        AudioManager.Instance.SetAudioEnable(false);
        EngineHost.Pause(true);
        // Audio off is written only when the game pauses.
        Assert.Equal("audio_key=0", File.ReadAllLines(file)[0]);

        // Quitting destroys the manager, which writes the switches as they are then.
        AudioManager.Instance.SetAudioEnable(true);
        BootAgainstBackend();
        // Audio reads back on, so the write when the manager is destroyed captured it. Music and
        // SFX stay off, and both channels are muted.
        Assert.True(AudioManager.Instance.AudioEnabled && !AudioManager.Instance.MusicEnabled && !AudioManager.Instance.SFXEnabled);
        Assert.True(MusicChannel().mute && AudioManager.Instance.GetComponentsInChildren<AudioSource>()[AudioManager.CHANNEL_SFX].mute);
    }
}
