/*
 * Shows a mission card that is created at runtime from a prefab and animated by a UIAnimator on
 * the same object. Config fills it with a quest's description, capped progress and reward. A
 * completed quest plays its Complete animation, and the end of that animation raises the
 * mission-complete event. The swap button offers a rewarded ad, and a finished ad raises a swap
 * request. DoOutroAnimation runs an optional callback at the end of the outro and then destroys
 * the card, so whatever replaces it must be made inside that callback.
 */
using UnityEngine;
using Core.Utils;
using Core.Localisation;
using UI;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using System;

public class MissionWidget : BaseBehaviour
{
    private const string    REWARD_FOR_SWAP_MISSION    = "swap_mission";

    private const string    MISSION_WIDGET_PREFAB      = "Prefabs/Widgets/MissionWidget";

    private const string    POPUP_NO_CONNECTION        = "Prefabs/PopUps/PopUpNoConnection";

    private const string    ANIM_INTRO                 = "Intro";
    private const string    ANIM_OUTRO                 = "Outro";
    private const string    ANIM_COMPLETE              = "Complete";

    private const string    TEXT_PROGRESS              = "Mission.Progress";
    private const string    TEXT_REWARD                = "Mission.Reward";

    private UIAnimator      m_uiAnimator;

    [SerializeField]
    private Text            m_descText;
    [SerializeField]
    private Text            m_progressText;
    [SerializeField]
    private Text            m_rewardText;

    #region Static Methods

    /// <summary>
    /// Creates the widget. We need a static method to do this since mission widgets are dynamic
    /// </summary>
    /// <param name="parent">parent.</param>
    public static MissionWidget CreateMissionWidget(Transform parent)
    {
        // The prefab is loaded from Resources and instantiated under the given parent. The created
        // event goes out before the caller has run Config on the widget.
        GameObject prefabToLoad = Resources.Load(MISSION_WIDGET_PREFAB) as GameObject;
        GameObject widgetInstance =  GameObject.Instantiate(prefabToLoad, parent);

        MissionWidget widget = widgetInstance.GetComponent<MissionWidget>();

        UIEvents.SendMissionWidgetCreatedEvent();

        return widget;
    }

    #endregion // Static Methods

    #region Unity methods

    protected override void Awake()
    {
        base.Awake();
        m_uiAnimator = GetComponent<UIAnimator>();
    }
    protected override void OnDestroy()
    {
        base.OnDestroy();
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        // A widget disabled during the Complete animation raises the completion event itself, so
        // the mission-complete event still goes out.
        if (m_uiAnimator.GetCurrentAnim() == ANIM_COMPLETE)
        {
            CompleteFinished();
        }
    }

    #endregion // Unity methods

    #region Analytics

    /// <summary>
    /// Sends the mission complete analytic.
    /// </summary>
    private void SendMissionCompleteAnalytic()
    {
    }

    #endregion // Analytics

    #region Mission

    /// <summary>
    /// Shows the quest and its saved progress, capped at the goal; a completed quest plays its
    /// Complete animation.
    /// </summary>
    public void Config(LanneVik.Quest quest)
    {
        // Example: a goal of 10 with stored progress of 12 shows 10 of 10 and plays Complete.
        // Progress of 7 shows 7 of 10 and plays only the intro.
        int progress = Math.Min(Evrario.QuestSystemEvrario.GetCurrentQuestProgress(), quest.goal);
        m_descText.text = string.Format(TextManager.Get(quest.description), quest.goal);
        m_progressText.text = string.Format(TextManager.Get(TEXT_PROGRESS), progress, quest.goal);
        m_rewardText.text = string.Format(TextManager.Get(TEXT_REWARD), quest.reward);
        // The intro is started first, and for a completed quest the Complete animation is
        // requested right after it.
        DoIntroAnimation();
        if (progress >= quest.goal)
        {
            DoCompleteAnimation();
        }
    }

    public void PressedSwapButton()
    {
        MonoSingleton<Core.Audio.AudioManager>.Instance.PlayOneShot("AUDIO_SFX_CONFIRM",2);

        // There are three outcomes: online with an ad ready shows the ad; online without one shows
        // the popup with the no-ad text; offline shows the popup with its default text.
        bool isConnectedToInternet = Application.internetReachability != NetworkReachability.NotReachable;
        if (isConnectedToInternet)
        {
            if (MonoSingleton<Core.Ads.AdsManager>.Instance.CanShowUserRequestedAd(REWARD_FOR_SWAP_MISSION))
            {
                MonoSingleton<Core.Ads.AdsManager>.Instance.ShowUserRequestedAd(SwapMissionVideoCallback, REWARD_FOR_SWAP_MISSION);
            }
            else
            {             
                PopupNoConnection popup = PopupBase.ShowPopup<PopupNoConnection>(POPUP_NO_CONNECTION);
                popup.Init("PopupNoConnection.NoAdToShow");
            }      
        }
        else
        {
            PopupNoConnection popup = PopupBase.ShowPopup<PopupNoConnection>(POPUP_NO_CONNECTION);
        }
    }

    void SwapMissionVideoCallback(Core.Ads.AdsManager.VideoResult result)
    {
        // Only a finished video grants the swap. Any other result leaves the current mission in
        // place.
        if (result == Core.Ads.AdsManager.VideoResult.Finished)
        {
            MissionEvents.SendSwapMissionRequestEvent();
        }
    }

    #endregion // Mission

    #region Animation

    private void DoIntroAnimation()
    {
        m_uiAnimator.PlayAnimation(ANIM_INTRO);
    }

    public void DoOutroAnimation(Action callback = null)
    {
        // The caller's callback runs before the object is destroyed, so it can still read this
        // widget or create its replacement.
        m_uiAnimator.PlayAnimation(ANIM_OUTRO,()=>
        {
            if (callback != null)
            {
                callback();
            }
            OutroFinished();
        });
    }

    private void DoCompleteAnimation()
    {
        m_uiAnimator.PlayAnimation(ANIM_COMPLETE,CompleteFinished);
    }

    private void CompleteFinished()
    {
        MissionEvents.SendMissionCompleteAnimationDoneEvent();
    }

    private void OutroFinished()
    {
        Destroy(gameObject);
    }
    #endregion // Animation
}
