/*
 * Drives one customise cell's unlock panel, which offers either a rewarded-video unlock or a
 * mission unlock. Config stores the cell data and the callback, then ConfigState picks the unlock
 * type from the product's video requirement and SetRequirement fills in the matching widgets.
 * Config must run before any button press, because every later step reads m_cellData. Pressing the
 * watch button checks for a rewarded video, shows it, and on success queues CompleteWatchVideo,
 * which records the product, makes the ball the default, announces it as equipped and pops the
 * screen. WatchVideoForThemeCallback is a separate entry point for AdsManager results that either
 * hands the cell back through the callback or starts a free-trial game.
 */
using System;
using Core.Ads;
using Core.Audio;
using Core.Utils;
using Evrario.Store;
using UI;
using UnityEngine;
using UnityEngine.UI;

public class UnlockRequirement : MonoBehaviour
{
	private const string REWARD_FOR_UNLOCK = "REWARD_FOR_UNLOCK";
	private const string REWARD_FOR_FREE_TRIAL = "REWARD_FOR_FREE_TRIAL";
    public enum UnlockType
    {
        MISSION,
        VIDEO
    }

    [SerializeField] private Text m_videoRequirement = null;
    [SerializeField] private Text m_videosTotal = null;
    [SerializeField] private Text m_missionRequirement = null;
    [SerializeField] private Text m_missionProgress = null;
    [SerializeField] private GameObject m_videoUnlock = null;
    [SerializeField] private GameObject m_videoButton = null;
    [SerializeField] private GameObject m_missionUnlock = null;
    [SerializeField] private GameObject m_completeTick = null;
    [SerializeField] private GameObject m_freeTrial = null;

    private HoopSmashCustomiseCell.CellData m_cellData;
    private UnlockType m_unlockType;
    private Action<HoopSmashCustomiseCell.CellData> m_stateChangedCallback;

    public void Config(HoopSmashCustomiseCell.CellData data, Action<HoopSmashCustomiseCell.CellData> stateChangedCallback)
    {
        m_cellData = data;
        m_stateChangedCallback = stateChangedCallback;
        ConfigState();
    }

    private void ConfigState()
    {
        bool itemUnlocked =
            MonoSingleton<HoopSmashThemeUtils>.Instance.IsItemUnlocked(m_cellData.itemAccessor);
        bool itemEquipped =
            MonoSingleton<HoopSmashThemeUtils>.Instance.IsItemEquipped(m_cellData.itemAccessor);

        // A requirement of 1 or more selects the video panel, and 0 or a negative value falls back
        // to the mission panel, so the type is decided on every ConfigState call and is never
        // cached between configurations.
        if (m_cellData.product.extraData.rewardVideoRequirement >= 1)
        {
            m_unlockType = UnlockType.VIDEO;
        }
        else
        {
            m_unlockType = UnlockType.MISSION;
        }

        m_missionUnlock.gameObject.SetActive(m_unlockType == UnlockType.MISSION);
        m_videoUnlock.SetActive(m_unlockType == UnlockType.VIDEO);

        SetRequirement();
    }

    private void SetRequirement()
    {
        if (m_unlockType == UnlockType.VIDEO)
        {
            m_videoRequirement.text = "Watch video for Unlock";

            // The watched count is read from save data under the key prefix plus the item's
            // clientID, defaulting to 0. For example, with a requirement of 3, a count of 1 keeps
            // the watch button visible, while a count of 3 or more shows the complete tick and
            // hides the button.
            int videCount = SaveDataManager.GetInt("VIDEO_REWARD_KEY_", m_cellData.itemAccessor.clientID, 0);
            if (videCount < m_cellData.product.extraData.rewardVideoRequirement)
            {
                m_videosTotal.gameObject.SetActive(false);
                m_completeTick.SetActive(false);
                m_videoButton.SetActive(true);
            }
            else
            {
                m_videosTotal.gameObject.SetActive(false);
                m_completeTick.SetActive(true);
                m_videoButton.SetActive(true);
                m_videoButton.SetActive(false);
            }
        }
        else
        {
            // The mission branch shows this item as already unlocked: it shows the tick and hides
            // the progress text and the free-trial object.
            m_missionUnlock.SetActive(true);
            m_videoUnlock.SetActive(false);
            m_missionRequirement.text = "Unlocked";
            m_completeTick.SetActive(true);
            m_missionProgress.gameObject.SetActive(false);
            m_freeTrial.SetActive(false);
        }
    }

    public void WatchVideoButtonPressed()
    {
        MonoSingleton<AudioManager>.Instance.PlayOneShot(AudioClips.BUTTON_POSITIVE);
        ShowVideoAdButtonPress();
    }

    private void ShowVideoAdButtonPress()
    {
        if (XRHandler.IsRewardedVideoAvailable())
        {
            XRHandler.ShowRewardedVideo(success =>
            {
                if (success)
                {
                    // The completion goes through the main-thread dispatcher rather than running
                    // inside the ad callback, because CompleteWatchVideo touches Unity objects,
                    // prefs and the screen stack. A failed or skipped video (success false) does
                    // nothing.
                    UnityMainThreadDispatcher.Instance().Enqueue(CompleteWatchVideo);
                }
            });
        }
        else
        {
            // When no rewarded video is ready, the only feedback is this toast, and no state
            // changes.
            AndroidNativeFunctions.ShowToast("Ads not available! Try again later!");
        }
    }

    private void CompleteWatchVideo()
    {
        // The unlock is recorded as 1 under a PlayerPrefs key equal to the product name, not under
        // the video-count key that SetRequirement reads.
        PlayerPrefs.SetInt(m_cellData.product.name, 1);
        // The existing defaults are cleared through the inventory manager before this cell's
        // accessor is flagged as default.
        MonoSingleton<InventoryItemThemeManager>.Instance.RemoveAllDefaultBall();
        m_cellData.itemAccessor.isDefault = true;

        UIEvents.SendItemEquipped(MonoSingleton<InventoryItemThemeManager>.Instance
            .GetBallInventoryItemAccessor(m_cellData));
        HoopSmashScreenManager.PopScreen();
    }

    public void WatchVideoForThemeCallback(AdsManager.VideoResult result)
    {
        if (result == AdsManager.VideoResult.Finished)
        {
            // The unlock type set by the last ConfigState decides the branch: a video cell reports
            // back to the owner, and a mission cell starts a free trial. Any result other than
            // Finished is ignored.
            if(m_unlockType == UnlockType.VIDEO) 
                TryRewardTheme();
            else
                FreeTrial();
        }
    }
    
    private void FreeTrial()
    {
        GameEvents.SendGameStartedEvent();
        MonoSingleton<HoopSmashThemeUtils>.Instance.EquipTryTrialSkin(m_cellData.itemAccessor.clientID);
        // The trial skin is equipped before the screens are replaced, so the game screen starts
        // with it.
        HoopSmashScreenManager.ReplaceAllScreens(HoopSmashScreenManager.Screen.GAME_SCREEN);
    }
    
    private void TryRewardTheme()
    {
        // The owner receives the same cell data that Config stored and decides how the cell's
        // state changes.
        m_stateChangedCallback(m_cellData);
    }
}
