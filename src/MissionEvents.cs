/*
 * Static events that link mission widgets, the quest system and handlers. Each Send method raises
 * its event only when it has subscribers, so sending with none does nothing. The static events
 * hold their subscribers until those subscribers remove themselves.
 */
using Core.Scriptable;
using UnityEngine;

public class MissionEvents
{
    public delegate void MissionEvent();
    public delegate void MissionIntEvent(int ammount);

    /// <summary>
    /// Complete animation done event
    /// </summary>
    public static event MissionEvent MissionCompleteAnimationDone;
    public static void SendMissionCompleteAnimationDoneEvent()
    {
        if (MissionEvents.MissionCompleteAnimationDone != null)
        {
            MissionEvents.MissionCompleteAnimationDone();
        }
    }

    /// <summary>
    /// Swap mission request event
    /// </summary>
    public static event MissionEvent RequestedSwapMission;
    /// <summary>
    /// Raised by MissionWidget when a rewarded ad for swapping finishes, asking subscribers to move
    /// on to another mission.
    /// </summary>
    public static void SendSwapMissionRequestEvent()
    {
        if (MissionEvents.RequestedSwapMission != null)
        {
            MissionEvents.RequestedSwapMission();
        }
    }

    /// <summary>
    /// Quests received (cached or live) event
    /// </summary>
    public static event MissionEvent QuestSystemInitialized;
    public static void SendQuestSystemInitializedEvent()
    {
        if (MissionEvents.QuestSystemInitialized != null)
        {
            MissionEvents.QuestSystemInitialized();
        }
    }

    /// <summary>
    /// Mission Rewarded event
    /// </summary>
    public static event MissionIntEvent MissionRewarded;
    /// <summary>
    /// Passes the reward amount unchanged to every subscriber.
    /// </summary>
    public static void SendMissionRewardedEventEvent(int reward)
    {
        if (MissionEvents.MissionRewarded != null)
        {
            MissionEvents.MissionRewarded(reward);
        }
    }
}
