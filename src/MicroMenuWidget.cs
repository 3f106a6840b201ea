/*
 * Drives the main menu's button bar and its settings panel. Start calls Configure to set the
 * sound, music and haptic toggle graphics and the mission badge from stored state, then shows the
 * menu panel and hides the settings panel. The settings and close buttons swap the two panels: one
 * panel's outro plays, and its callback activates the other panel and plays its intro. The no-ads
 * button is shown while that purchase is not owned, and is refreshed on Awake, on product and
 * inventory fetch events, and after a purchase attempt. Network-dependent buttons show a
 * no-connection popup when offline.
 */
using System;
using UnityEngine;
using UI;
using UnityEngine.UI;
using Core.Audio;
using Core.Ads;
using Core.Events;
using Core.Utils;
using LanneVik;
using Core.Localisation;
using Game.Logic;

public class MicroMenuWidget : BaseBehaviour
{

    #region Members
    [SerializeField]
    private UIAnimator m_menuAnimator;

    [SerializeField]
    private UIAnimator m_optionsAnimator;

    [SerializeField]
    private Button m_buttonNoAds;

    [SerializeField]
    private Text m_restorePurchasesButtonText;

    [SerializeField]
    private Button m_restorePurchasesButton;

    [SerializeField]
    private GameObject  m_audioToggleOn;

    [SerializeField]
    private GameObject  m_audioToggleOff;

    [SerializeField]
    private GameObject m_musicToggleOn;

    [SerializeField]
    private GameObject m_musicToggleOff;

    [SerializeField]
    private GameObject m_hapticToggleOff;

    [SerializeField]
    private GameObject m_hapticToggleOn;

    [SerializeField]
    private GameObject m_hapticToggle;

    [SerializeField]
    private GameObject m_settingsButton;

    [SerializeField]
    private GameObject m_settingsObject;

    [SerializeField]
    private GameObject m_notificationBadge;

    [SerializeField]
    private GameObject m_notifcationPopUp;

    [SerializeField]
    private GameObject m_notificationBubble;

    [SerializeField]
    private Text       m_notificationNumber;

    [SerializeField]
    private UIAnimator m_skinButtonAnimator;

    private const string ANIM_MENUINTRO = "MenuIntro";
    private const string ANIM_MENUOUTRO = "MenuOutro";
    private const string ANIM_SETTINGSINTRO = "SettingsIntro";
    private const string ANIM_SETTINGSOUTRO = "SettingsOutro";
    private const string ANIM_SKINSBUTTONIDLE = "SkinsButtonIdle";
    private const string ANIM_SKINBUTTONJIGGLE = "SkinButtonJiggle";
    private const string ANIM_SKINBUTTONBUBBLE = "SkinButtonBubble";

    /// <summary>
    /// Path passed to PopupBase.ShowPopup for the popup shown when a button needs the network and
    /// none is reachable.
    /// </summary>
    private const string POPUP_NO_CONNECTION = "Prefabs/PopUps/PopUpNoConnection";

    #endregion  // Members

    #region MonoBehaviour

    protected override void Awake()
    {
        base.Awake();

        // Subscribed in Awake and removed only in OnDestroy, so the button keeps following
        // purchase state even while this object is inactive.
        MarketEvents.ProductsFetched += UpdateNoAdsButton;
        InventoryEvents.InventoryFetched += HandleFetchedInventory;

        UpdateNoAdsButton();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();


        // The events are static, so without these removals they would keep calling into a
        // destroyed widget.
        MarketEvents.ProductsFetched -= UpdateNoAdsButton;
        InventoryEvents.InventoryFetched -= HandleFetchedInventory;

    }

    protected override void Start()
    {
        base.Start();
        // Configure runs before the panels are set. The settings panel starts hidden so the menu
        // is what appears first.
        Configure();

        m_menuAnimator.gameObject.SetActive(true);
        m_optionsAnimator.gameObject.SetActive(false);
    }

    #endregion  // MonoBehaviour

    #region Methods

    /// <summary>
    /// Toggle visuals come in on/off pairs, with exactly one object of each pair active. The haptic
    /// row is hidden entirely on devices without haptic support, and the restore-purchases button
    /// is always hidden here.
    /// </summary>
    private void Configure()
    {
        if (SoundManager.IsSoundOn)
        {
            m_audioToggleOn.SetActive(true);
            m_audioToggleOff.SetActive(false);
        }
        else
        {
            m_audioToggleOn.SetActive(false);
            m_audioToggleOff.SetActive(true);
        }

        // Music
        m_musicToggleOn.SetActive(AudioManager.Instance.MusicEnabled);
        m_musicToggleOff.SetActive(!AudioManager.Instance.MusicEnabled);

        // Haptics
        if (HapticFeedbackManager.Instance.DeviceSupportsHaptic())
        {
            m_hapticToggleOff.SetActive(!HapticFeedbackManager.Instance.HapticEnabled);
            m_hapticToggleOn.SetActive(HapticFeedbackManager.Instance.HapticEnabled);
            m_hapticToggle.SetActive(true);
        }
        else
        {
            m_hapticToggle.SetActive(false);
        }

        m_restorePurchasesButton.gameObject.SetActive(false);

        ConfigureMission();
    }

    /// <summary>
    /// Example: a count of 3 with the flag set shows the badge reading 3 and plays the bubble
    /// animation, then hides the bubble and jiggles the button. The flag is cleared first, so later
    /// calls only jiggle until something sets it again. A count of 0 hides the badge, popup and
    /// bubble and plays the idle animation, whatever the flag.
    /// </summary>
    private void ConfigureMission()
    {
        int newCompletedMissions = SaveDataManager.GetInt("NEW_COMPLETED_MISSIONS_COUNT", 0);
        bool newCompletedMission = SaveDataManager.GetBool("NEW_COMPLETED_MISSIONS", false);
        if (newCompletedMissions > 0)
        {
            m_notificationBadge.SetActive(true);
            m_notifcationPopUp.SetActive(true);
            m_notificationNumber.text = newCompletedMissions.ToString();

            if (newCompletedMission)
            {
                m_notificationBubble.SetActive(true);
                SaveDataManager.SetBool("NEW_COMPLETED_MISSIONS", false);
                m_skinButtonAnimator.PlayAnimation(ANIM_SKINBUTTONBUBBLE,
                    () => {
                        m_notificationBubble.SetActive(false);
                        m_skinButtonAnimator.PlayAnimation(ANIM_SKINBUTTONJIGGLE);
                    });
            }
            else
            {
                m_skinButtonAnimator.PlayAnimation(ANIM_SKINBUTTONJIGGLE);
            }
        }
        else
        {
            m_skinButtonAnimator.PlayAnimation(ANIM_SKINSBUTTONIDLE);
            m_notifcationPopUp.SetActive(false);
            m_notificationBadge.SetActive(false);
            m_notificationBubble.SetActive(false);
        }
    }
    #endregion  // Methods

    #region Button Callbacks
    /// <summary>
    /// Clicked on the close button of the settings
    /// </summary>
    public void OnClosedPressed()
    {

        // The menu panel is reactivated only in the outro's callback, so only one panel is visible
        // at a time.
        AudioManager.Instance.Play(AudioClips.BUTTON_NEGATIVE, 2);

        m_optionsAnimator.PlayAnimation(ANIM_SETTINGSOUTRO, () => {
            m_menuAnimator.gameObject.SetActive(true);
            m_optionsAnimator.gameObject.SetActive(false);

            m_menuAnimator.PlayAnimation(ANIM_MENUINTRO);
        });
    }

    /// <summary>
    /// Clicked on the no ads button
    /// </summary>
    public void OnNoAdsPressed()
    {
        AudioManager.Instance.PlayOneShot(AudioClips.BUTTON_POSITIVE, 2);

        // When offline, the popup is shown and no purchase is attempted.
        if(Application.internetReachability == NetworkReachability.NotReachable )
        {
            PopupBase.ShowPopup<PopupNoConnection>(POPUP_NO_CONNECTION);
            return;
        }

        // The callback refreshes the button whatever the result, so the button hides only if the
        // purchase now shows as owned.
        MonoSingleton<Evrario.Market.ProductManager>.Instance.BuyNoAds((product, result) => UpdateNoAdsButton());
    }

    /// <summary>
    /// Resets the new-missions count and reruns ConfigureMission before pushing the customisation
    /// screen, so the badge is already hidden when the player returns to the menu.
    /// </summary>
    public void OnBallsPressed()
    {
        SaveDataManager.SetInt("NEW_COMPLETED_MISSIONS_COUNT", 0);
        ConfigureMission();
        AudioManager.Instance.PlayOneShot(AudioClips.BUTTON_POSITIVE, 2);

        HoopSmashScreenManager.PushScreen(HoopSmashScreenManager.Screen.CUSTOMISATION_SCREEN);

        GameEvents.SendCustomiseScreenOpened();
    }

    /// <summary>
    /// Mirror of OnClosedPressed: the menu outro plays first, and its callback swaps to the
    /// settings panel and plays its intro.
    /// </summary>
    public void OnSettingsPressed()
    {
        AudioManager.Instance.PlayOneShot(AudioClips.BUTTON_POSITIVE, 2);

        m_menuAnimator.PlayAnimation(ANIM_MENUOUTRO, () => {
            m_menuAnimator.gameObject.SetActive(false);
            m_optionsAnimator.gameObject.SetActive(true);

            m_optionsAnimator.PlayAnimation(ANIM_SETTINGSINTRO);
        });
    }

    /// <summary>
    /// Toggles first, then reads the new state back for the graphics and the click sound. The
    /// negative sound plays when haptics end up off and the positive sound when they end up on.
    /// </summary>
    public void OnHapticPressed()
    {
        HapticFeedbackManager.Instance.SetHapticEnable(!HapticFeedbackManager.Instance.HapticEnabled);

        m_hapticToggleOff.SetActive(!HapticFeedbackManager.Instance.HapticEnabled);
        m_hapticToggleOn.SetActive(HapticFeedbackManager.Instance.HapticEnabled);
        AudioManager.Instance.PlayOneShot(!HapticFeedbackManager.Instance.HapticEnabled ? AudioClips.BUTTON_NEGATIVE : AudioClips.BUTTON_POSITIVE,2);
    }

    /// <summary>
    /// Flips the static IsSoundOn flag and refreshes the sound source, then updates the on/off pair
    /// the same way Configure does. Unlike the music and haptic toggles, no click sound is played
    /// here.
    /// </summary>
    public void OnSoundTogglePressed()
    {
        SoundManager.IsSoundOn = !SoundManager.IsSoundOn;
        SoundManager.Instance.RefreshSoundSource();

        if (SoundManager.IsSoundOn)
        {
            m_audioToggleOn.SetActive(true);
            m_audioToggleOff.SetActive(false);
        }
        else
        {
            m_audioToggleOn.SetActive(false);
            m_audioToggleOff.SetActive(true);
        }
    }

    /// <summary>
    /// The rater is offered only while the HasRated preference is still 0. Once it is set, this
    /// button does nothing.
    /// </summary>
    public void OnRateButtonPress()
    {
        if (PlayerPrefs.GetInt("HasRated", 0) == 0)
        {
            XRHandler.TryToShowAppRater();
        }
    }

    /// <summary>
    /// Follows the haptic toggle: it flips the setting, then reads it back for the graphics and
    /// picks the negative or positive click.
    /// </summary>
    public void OnMusicTogglePressed()
    {
       AudioManager.Instance.SetMusicEnable(!AudioManager.Instance.MusicEnabled);

       m_musicToggleOn.SetActive(AudioManager.Instance.MusicEnabled);
       m_musicToggleOff.SetActive(!AudioManager.Instance.MusicEnabled);

       AudioManager.Instance.PlayOneShot(!AudioManager.Instance.MusicEnabled ? AudioClips.BUTTON_NEGATIVE : AudioClips.BUTTON_POSITIVE, 2);
    }

    public void OnRestorePurchasesPressed()
    {
        AudioManager.Instance.PlayOneShot(AudioClips.BUTTON_POSITIVE, 2);

        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            PopupBase.ShowPopup<PopupNoConnection>(POPUP_NO_CONNECTION);
            return;
        }
    }

    /// <summary>
    /// When offline, the popup replaces the email. When online, a mailto link is opened.
    /// </summary>
    public void OnEmailPressed()
    {
        AudioManager.Instance.PlayOneShot(AudioClips.BUTTON_POSITIVE, 2);

        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            PopupBase.ShowPopup<PopupNoConnection>(POPUP_NO_CONNECTION);
            return;
        }

        CreateFeedbackEmail();
    }

    #endregion  // Button Callbacks


    /// <summary>
    /// The recipient and subject templates take the game name, and the body template takes the
    /// player ID. Subject and body are escaped, while the recipient is inserted as is. The result
    /// has the form mailto:recipient?subject=...&amp;body=... and is opened through
    /// Application.OpenURL.
    /// </summary>
    private void CreateFeedbackEmail()
    {
        string playerID = PlayerHandler.Instance.GetPlayerID();

        // Create the email body
        string gameName = TextManager.Get("Generic.GameName");

        string recipient = string.Format(TextManager.Get("Feedback.EmailRecipient"), gameName);
        string subject = MyEscapeURL(string.Format(TextManager.Get("Feedback.EmailSubject"), gameName));
        string bodyFormat = string.Format(TextManager.Get("Feedback.EmailBody"), playerID);
        string body = MyEscapeURL(bodyFormat);

        string mail = "mailto:" + recipient + "?subject=" + subject + "&body=" + body;

        Application.OpenURL(mail);
    }

    private string MyEscapeURL(string url)
    {
        return WWW.EscapeURL(url).Replace("+", "%20");
    }


    /// <summary>
    /// The server-transaction flag is not used, so every inventory fetch refreshes the no-ads
    /// button.
    /// </summary>
    private void HandleFetchedInventory(bool isServerTransaction)
    {
        UpdateNoAdsButton();
    }

    /// <summary>
    /// The button is visible exactly while the no-ads purchase is not owned.
    /// </summary>
    private void UpdateNoAdsButton()
    {
        m_buttonNoAds.gameObject.SetActive(!MonoSingleton<Evrario.Market.ProductManager>.Instance.HasPurchasedNoAds());
    }
}
