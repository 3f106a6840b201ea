/*
 * Drives the booted game through its consent popup, the boot cross-promotion, the rate prompt and
 * the menu observer. Each test checks the results against the test backend's recorded requests and
 * the engine host's opened URLs. Every test starts on an empty save, and each BootAgainstBackend
 * reloads the Main scene on that same save data, so repeated boots stand for later sessions.
 * Assertions therefore depend on how many boots a test has run. The Listener records every
 * notification the menu observer delivers, so tests can compare the whole delivery order.
 */
using System.Collections.Generic;
using Core.Ads;
using Core.Events;
using Core.Utils;
using Core.XP;
using Evrario;
using Evrario.Utils;
using UI.Popups;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Every test starts from its own empty data folder, so the first boot in each test is a first
/// launch.
/// </summary>
public class ConsentTests : GameTest
{

    /// <summary>
    /// Keeps every object passed to Notify in arrival order, duplicates included, so a test can
    /// assert the exact sequence of deliveries.
    /// </summary>
    private class Listener : MenuObserver.IDelegate
    {
        public List<object> notified = new List<object>();

        public void Notify(object data)
        {
            notified.Add(data);
        }
    }

    private void BootAgainstBackend()
    {
        // The extra frame after the settings arrive lets scene objects react to them before the
        // caller asserts on the popup or promotions.
        Boot();
        RunUntil(() => HoopSmashGameSettingsManager.Instance.HasSettings());
        EngineHost.Frame();
    }

    /// <summary>
    /// Boots with the notice's version already answered, so no consent popup is shown.
    /// </summary>
    private void BootAnswered()
    {
        // This is written before the boot, because the answered state has to be in the save when
        // the scene loads.
        SaveDataManager.SetLong("time_agreed_1", 1);
        BootAgainstBackend();
    }

    private static Button Find(string name)
    {
        // GameObject.Find returns null when no active object has the name, so a missing button
        // throws here rather than failing at a later assertion.
        return GameObject.Find(name).GetComponent<Button>();
    }

    private static bool Showing<T>() where T : Object
    {
        // FindObjectOfType only sees active loaded objects, so a closed or hidden popup counts as
        // not showing.
        return Object.FindObjectOfType<T>() != null;
    }

    [Fact]
    public void TheFirstBootAsksForConsentAndAgreeingIsSavedAndRecordedOnce()
    {
        BootAgainstBackend();
        Assert.True(Showing<PopUpGDPR>());
        // OK starts disabled. Agreeing is possible only once the tick box is set, which the next
        // two steps show.
        Assert.False(Find("OkButton").interactable);

        Find("TickBox").onClick.Invoke();
        Assert.True(Find("OkButton").interactable);
        Find("Link").onClick.Invoke();
        // Nothing earlier in this test opens a URL, so the privacy link is at index 0.
        Assert.Equal("https://example.com/privacy", EngineHost.OpenedUrls[0]);

        Find("OkButton").onClick.Invoke();
        // Agreeing swaps the body text to the withdrawal instructions, and the popup stays open
        // until Continue is tapped.
        Assert.StartsWith("Thank you. To withdraw your consent, open Settings", GameObject.Find("Body").GetComponent<Text>().text);
        Assert.True(SaveDataManager.GetBool("agreed_1", false));
        // The consent reaches the backend asynchronously. Waiting for a count of exactly 1 also
        // fails if a second record arrives, which is what "recorded once" checks.
        RunUntil(() => m_backend.Consents.Count == 1);
        Assert.Equal("consented", (string)m_backend.Consents[0]["status"]);
        Assert.Equal("1", (string)m_backend.Consents[0]["consent_id"]);

        Find("ContinueButton").onClick.Invoke();
        // Unity destroys objects at the end of the frame, so a frame runs before checking that the
        // popup is gone.
        EngineHost.Frame();
        Assert.False(Showing<PopUpGDPR>());

        // A reboot on the same save shows no popup, because the agreement is kept across sessions.
        BootAgainstBackend();
        Assert.False(Showing<PopUpGDPR>());
    }

    [Fact]
    public void DecliningIsOfferedOnlyWhenAllowedAndBackDoesNothing()
    {
        BootAgainstBackend();
        // A system back press while the popup is up is ignored: after a frame the popup is still
        // showing.
        GeneralEvents.SendSystemBackPressed();
        EngineHost.Frame();
        Assert.True(Showing<PopUpGDPR>());

        Find("NoThanksButton").onClick.Invoke();
        EngineHost.Frame();
        Assert.False(Showing<PopUpGDPR>());
        // The default is true, so this passes only if declining saves an explicit false, not if
        // the key is left missing.
        Assert.False(SaveDataManager.GetBool("agreed_1", true));
        RunUntil(() => m_backend.Consents.Count == 1);
        Assert.Equal("refused", (string)m_backend.Consents[0]["status"]);

        // The decline button's presence follows allowNoConsent in the live settings. A popup shown
        // by hand after turning it off builds no NoThanks button.
        HoopSmashGameSettingsManager.Instance.GetGameSettings().gdpr.allowNoConsent = false;
        PopUpGDPR popup = PopupBase.ShowPopup<PopUpGDPR>(PopUpGDPR.PREFAB_NAME);
        popup.Configure(Resources.Load<Core.GDPR.GDPRData>("GDPR/GDPRData"));
        Assert.Null(GameObject.Find("NoThanksButton"));
    }

    [Fact]
    public void TheBootPromotionShowsFromItsLocationsMinBootsRotatingItsAds()
    {
        int shown = 0;
        AdEvents.AdEvent handler = () => shown++;
        // The static event is unhooked before the count is asserted, so the handler does not
        // outlive the test.
        AdEvents.CrossPromotionAdShown += handler;
        BootAnswered();
        // On the first boot the boot location's settings arrive, but no interstitial shows yet.
        RunUntil(() => MonoSingleton<CrossPromotionManager>.Instance.GetLocationSettings(CrossPromotionLocations.BOOT_INTERS) != null);
        Assert.Equal(5, CrossPromotionManager.MaxWaitTime);
        Assert.False(Showing<CrossPromotionInterstitialPopup>());

        BootAgainstBackend();
        // The second boot shows the first ad, and tapping it opens that ad's store URL.
        RunUntil(() => Showing<CrossPromotionInterstitialPopup>());
        Assert.Equal("Tower Drop", Object.FindObjectOfType<CrossPromotionInterstitialPopup>().GetComponentInChildren<Text>().text);
        Find("AdButton").onClick.Invoke();
        Assert.Equal("https://example.com/store/tower_drop", EngineHost.OpenedUrls[0]);

        BootAgainstBackend();
        RunUntil(() => Showing<CrossPromotionInterstitialPopup>());
        // The third boot shows a different ad, so the ads rotate from one boot to the next.
        Assert.Equal("Colour Run", Object.FindObjectOfType<CrossPromotionInterstitialPopup>().GetComponentInChildren<Text>().text);
        AdEvents.CrossPromotionAdShown -= handler;
        // Two shows over three boots: none on the first, one on each of the next two.
        Assert.Equal(2, shown);

        // The count of promotion requests already logged becomes the baseline. The country-code
        // event must then cause at least one more request.
        int requests = m_backend.Log.FindAll(line => line.Contains("crosspromotion")).Count;
        EvrarioEvents.SendServerRecievedCountryCodeEvent();
        RunUntil(() => m_backend.Log.FindAll(line => line.Contains("crosspromotion")).Count > requests);
    }

    [Fact]
    public void TheRatePromptShowsOnTheStartScreenInTheThirdSessionSinceAnUpdate()
    {
        // Requests is a static list, so it is cleared before this test counts on it.
        AndroidInAppReview.Requests.Clear();
        SaveDataManager.SetBool(BucketXP.HAS_SEEN_FTUE, true);
        // With the tutorial marked seen, BootAnswered is the first session and the next boot is
        // the second; neither asks for a review.
        BootAnswered();
        BootAgainstBackend();
        Assert.Empty(AndroidInAppReview.Requests);

        BootAgainstBackend();
        // The third boot asks exactly once and records HasRated as 1.
        RunUntil(() => AndroidInAppReview.Requests.Count == 1);
        Assert.Equal(1, PlayerPrefs.GetInt("HasRated", 0));
    }

    [Fact]
    public void InterestsMatchByOperatorAndMinusOneMatchesAnyValue()
    {
        Listener listener = new Listener();
        MenuObserver.Triggers beaten = MenuObserver.Triggers.TIMES_HIGHSCORE_BEATEN;
        // Three operators come from their string forms and two from the enum, so both ways of
        // getting an Operator are used.
        MonoSingleton<MenuObserver>.Instance.RegisterInterests(new MenuObserver.Observer()
        {
            observerInterface = listener,
            interests = new MenuObserver.Interest[]
            {
                MenuObserver.GenerateInterest(ScreenID.NONE, beaten, MenuObserver.GetOperatorFromString("=="), 3, "equal"),
                MenuObserver.GenerateInterest(ScreenID.NONE, beaten, MenuObserver.GetOperatorFromString(">"), 3, "greater"),
                MenuObserver.GenerateInterest(ScreenID.NONE, beaten, MenuObserver.GetOperatorFromString("<"), 3, "less"),
                MenuObserver.GenerateInterest(ScreenID.NONE, beaten, Operator.GREATER, -1, "any"),
                MenuObserver.GenerateInterest(ScreenID.NONE, MenuObserver.Triggers.COMPLETED_CHALLENGE, Operator.EQUAL, -1, "other")
            }
        });

        // Firing 3 matches == and the -1 interest, 4 matches > and -1, and 2 matches < and -1. In
        // each firing the specific interest is notified before the -1 one, matching their
        // registration order. The COMPLETED_CHALLENGE interest never fires, because only
        // TIMES_HIGHSCORE_BEATEN is raised.
        MonoSingleton<MenuObserver>.Instance.FireTrigger(beaten, 3);
        MonoSingleton<MenuObserver>.Instance.FireTrigger(beaten, 4);
        MonoSingleton<MenuObserver>.Instance.FireTrigger(beaten, 2);
        Assert.Equal(new object[] { "equal", "any", "greater", "any", "less", "any" }, listener.notified);
    }

    [Fact]
    public void ScreenInterestsWaitForTheirScreenAndFiredTriggersReplayOnRegistering()
    {
        Listener listener = new Listener();
        MenuObserver observer = MonoSingleton<MenuObserver>.Instance;
        // The trigger fires before any observer exists and while another screen is current, so
        // registering delivers nothing yet.
        observer.FireTrigger(MenuObserver.Triggers.COMPLETED_CHALLENGE, 5);
        observer.SetCurrentScreen(ScreenID.GAMEPLAY_SCREEN);
        observer.RegisterInterests(new MenuObserver.Observer()
        {
            observerInterface = listener,
            interests = new MenuObserver.Interest[]
            {
                MenuObserver.GenerateInterest(ScreenID.START_SCREEN, MenuObserver.Triggers.COMPLETED_CHALLENGE, Operator.EQUAL, 5, "rate")
            }
        });
        Assert.Empty(listener.notified);

        observer.SetCurrentScreen(ScreenID.START_SCREEN);
        // Entering START_SCREEN replays the stored trigger once. Setting the same screen a second
        // time must not deliver it again, so the list holds one entry.
        observer.SetCurrentScreen(ScreenID.START_SCREEN);
        Assert.Equal(new object[] { "rate" }, listener.notified);
    }
}
