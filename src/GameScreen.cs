/*
 * Offers a shield button during play. The first RingSmashed after a reset starts a coroutine that
 * waits appearDelay milliseconds, shows the button if allowed, then waits disappearDelay
 * milliseconds and animates the button out unless the FTUE prompt is visible. A press grants the
 * shield directly when the prompt is showing or no video is needed; otherwise it grants it after a
 * finished rewarded ad. UseShield records the use in save data and raises ShieldActivated.
 * GameOver and LevelComplete clear the first-smash flag and cancel the button, so the cycle
 * repeats on the next level.
 */
using Core.Ads;
using Core.Utils;
using System.Collections;
using UI;
using UnityEngine;
using UnityEngine.UI;

public class GameScreen : UI.Screen {

    private const string ANIM_IDLE = "Idle";
    private const string ANIM_DISAPPEAR = "Disappear";
    private const string SHIELD_REWARD = "shield_reward";

    [SerializeField]
    private GameObject m_shieldButton;
    [SerializeField]
    private GameObject m_shieldButtonVideoIcon;
    [SerializeField]
    private GameObject m_shieldFTUE;

    [SerializeField]
    private Sprite m_shieldSpriteNoVideo;
    [SerializeField]
    private Sprite m_shieldSpriteVideo;

    /// <summary>
    /// Stops later smashes from restarting the coroutine; only HandleGameOver and
    /// HandleLevelComplete clear it.
    /// </summary>
    private bool m_firstRingSmashed;
    private Coroutine m_shieldCoroutine;
    /// <summary>
    /// Cached copy of the saved HAS_USED_SHIELD_BEFORE flag; UseShield updates both together.
    /// </summary>
    private bool m_hasUsedShieldBefore;
    private Image m_shieldButtonImage;

    protected override void Awake() {
        base.Awake();

        GameEvents.RingSmashed += HandleRingSmashed;
        GameEvents.LevelComplete += HandleLevelComplete;
        GameEvents.GameOver += HandleGameOver;

        m_shieldButton.SetActive(false);
        m_hasUsedShieldBefore = SaveDataManager.GetBool("HAS_USED_SHIELD_BEFORE", false);

        // The button is inactive by now, so the search includes inactive objects.
        m_shieldButtonImage = m_shieldButton.GetComponentInChildren<Image>(true);
    }

    protected override void OnDestroy() {
        base.OnDestroy();
        
        GameEvents.RingSmashed -= HandleRingSmashed;
        GameEvents.LevelComplete -= HandleLevelComplete;
        GameEvents.GameOver -= HandleGameOver;
    }

    private void HandleRingSmashed(Ring ring, bool awardPoints) {
        if (m_firstRingSmashed == false) {
            m_firstRingSmashed = true;
            m_shieldCoroutine = StartCoroutine(ShowShieldCoroutine());
        }
    }

    /// <summary>
    /// The prompt is shown only for a free first shield. Its active state later decides whether a
    /// press is free and whether the button auto-hides.
    /// </summary>
    private void TryShowShieldFTUE() {
        bool ftueDone = FTUE.GetDone();
        var gameSettings = HoopSmashGameSettingsManager.Instance.GetGameSettings();

        if (gameSettings != null && gameSettings.gameplaySettings != null && m_hasUsedShieldBefore == false && 
            gameSettings.gameplaySettings.firstShieldFree && ftueDone) {
            m_shieldFTUE.SetActive(true);
        }
        else {
            m_shieldFTUE.SetActive(false);
        }
    }

    public void OnShieldButtonPressed() {
        // Cancelling first hides the button and stops the coroutine, so its pending Disappear step
        // cannot act on a press that was already handled.
        CancelShield();

        // The prompt's state must be read here, before the final SetActive(false) hides it.
        if (m_shieldFTUE.activeInHierarchy) {
            UseShield();
        }
        else {
            bool canShowAd = AdsManager.Instance.CanShowUserRequestedAd(SHIELD_REWARD);
            bool internetOn = Application.internetReachability != NetworkReachability.NotReachable;

            if (canShowAd && internetOn) {
                if (ShouldBeVideo()) {
                    AdsManager.Instance.ShowUserRequestedAd(OnAdFinished, SHIELD_REWARD);
                }
                else {
                    UseShield();
                }
            }
            else {
                // This branch is reached whenever no ad can be shown or the device is offline,
                // even if this press would need no video.
                PopupBase.ShowPopup<PopupNoConnection>("Prefabs/PopUps/PopUpNoConnection");
            }
        }

        m_shieldFTUE.SetActive(false);
    }

    /// <summary>
    /// A video is required unless settings exist, firstShieldFree is set and no shield has been
    /// used; missing settings fall back to requiring one. For example, firstShieldFree true with
    /// m_hasUsedShieldBefore false returns false.
    /// </summary>
    private bool ShouldBeVideo() {
        var gameSettings = HoopSmashGameSettingsManager.Instance.GetGameSettings();

        return (gameSettings == null
            || gameSettings.gameplaySettings == null
            || gameSettings.gameplaySettings.firstShieldFree == false
            || m_hasUsedShieldBefore);
    }

    /// <summary>
    /// For a free first shield only FTUE.GetDone matters, so the button can appear offline. In
    /// every other case an ad must also be available and the device must be online.
    /// </summary>
    private bool CanShowShield() {
        bool ftueDone = FTUE.GetDone();

        bool canShowAd = AdsManager.Instance.CanShowUserRequestedAd(SHIELD_REWARD);
        bool internetOn = Application.internetReachability != NetworkReachability.NotReachable;

        var gameSettings = HoopSmashGameSettingsManager.Instance.GetGameSettings();
        if (gameSettings != null && gameSettings.gameplaySettings != null) {
            if (gameSettings.gameplaySettings.firstShieldFree) {
                if (m_hasUsedShieldBefore == false) {
                    return ftueDone;
                }
            }
        }

        return (ftueDone && canShowAd && internetOn);
    }

    private void UseShield() {
        m_hasUsedShieldBefore = true;
        SaveDataManager.SetBool("HAS_USED_SHIELD_BEFORE", true);
        GameEvents.SendActivateShieldEvent();
    }

    private void OnAdFinished(AdsManager.VideoResult result) {
        // Any other result grants nothing, and the button stays hidden because CancelShield
        // already ran.
        if (result == AdsManager.VideoResult.Finished) {
            UseShield();
        }
    }

    private void CancelShield() {
        m_shieldButton.SetActive(false);

        if (m_shieldCoroutine != null) {
            StopCoroutine(m_shieldCoroutine);
            m_shieldCoroutine = null;
        }
    }

    private void TryShowShieldButton() {
        // No button is offered while the player already holds a shield.
        bool playerHasShield = LevelManager.Instance.DoesPlayerHaveShield();
        if (playerHasShield) {
            return;
        }

        bool canShieldBeShown = CanShowShield();

        m_shieldButtonVideoIcon.SetActive(ShouldBeVideo());
        m_shieldButton.SetActive(canShieldBeShown);

        if (canShieldBeShown) {
            // The no-video sprite is used only while the shield costs no video.
            m_shieldButtonImage.sprite = ShouldBeVideo() == false ? m_shieldSpriteNoVideo : m_shieldSpriteVideo;
            TryShowShieldFTUE();
        }
    }

    private IEnumerator ShowShieldCoroutine() {
        var shieldSettngs = HoopSmashGameSettingsManager.Instance.GetGameSettings().gameplaySettings.shieldSettings;
        // The settings are in milliseconds; for example, appearDelay 1500 waits 1.5 seconds.
        float time = shieldSettngs.appearDelay / 1000f;
        yield return new WaitForSeconds(time);

        time = shieldSettngs.disappearDelay / 1000f;
        TryShowShieldButton();
        yield return new WaitForSeconds(time);

        // Auto-hide is skipped while the FTUE prompt is visible, so a free first shield stays on
        // screen until it is pressed or cancelled.
        if (m_shieldFTUE.activeInHierarchy == false && m_shieldButton.activeInHierarchy) {
            m_shieldButton.GetComponent<UIAnimator>().PlayAnimation("Disappear", () => {
                m_shieldButton.SetActive(false);
                // Clearing the handle marks the cycle as over, so a later CancelShield only hides
                // the button.
                m_shieldCoroutine = null;
            });
        }
    }

    private void HandleGameOver() {
        // Resetting the flag lets the next RingSmashed start a fresh shield cycle;
        // HandleLevelComplete does the same.
        m_firstRingSmashed = false;
        CancelShield();
    }

    private void HandleLevelComplete() {
        m_firstRingSmashed = false;
        CancelShield();
    }
}
