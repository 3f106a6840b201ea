/*
 * Checks the mission widget on the start screen: which quest shows, how progress is counted and
 * saved, how rewards are given, and how a swap or a completion animation moves to the next quest.
 * Tests call BootToStartScreen again partway through to restart on the save data so far, so keys
 * such as current_quest_index and current_quest_progress carry over. The backend's quests come in
 * the order Smash 50 rings, Complete 3 levels, Score 500 points.
 */
using Core.Utils;
using Core.XP;
using Evrario;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class MissionTests : GameTest
{

    /// <summary>
    /// Boots against the backend on the save data so far, with the tutorial done, until a mission shows
    /// and the game settings are in (a level built before them has only its finish ring).
    /// </summary>
    private void BootToStartScreen()
    {
        Boot();
        SaveDataManager.SetBool(BucketXP.HAS_SEEN_FTUE, true);
        // A boot that does not reach the start screen is repeated, now with the tutorial flag
        // already saved.
        if (Object.FindObjectOfType<StartScreen>() == null)
        {
            BootToStartScreen();
        }
        RunUntil(() => Object.FindObjectOfType<MissionWidget>() != null && LevelManager.Instance.GetLevelDataForCurrentLevel() != null
            && HoopSmashGameSettingsManager.Instance.HasSettings());
    }

    private static string MissionText(string child)
    {
        return Object.FindObjectOfType<MissionWidget>().transform.Find(child).GetComponent<Text>().text;
    }

    private static void ShowsOnly(string description)
    {
        // Waits until exactly one widget exists and it shows the given description, so a widget
        // that is being replaced is not read midway.
        RunUntil(() => Object.FindObjectsOfType<MissionWidget>().Length == 1 && MissionText("Description") == description);
    }

    private static void TapSwap()
    {
        Object.FindObjectOfType<MissionWidget>().transform.Find("SwapButton").GetComponent<Button>().onClick.Invoke();
        // A frame lets the swap take effect before the caller checks.
        EngineHost.Frame();
    }

    [Fact]
    public void AQuestReachedInPlayGivesItsXPAndBadgeOnceThenTheNextStartCompletesItAndShowsTheNextAtZero()
    {
        BootToStartScreen();
        // Starting at 48 of 50, the rings smashed during one level reach the goal in play.
        SaveDataManager.SetInt("current_quest_progress", 48);
        int rewarded = 0;
        MissionEvents.MissionIntEvent handler = reward => rewarded += reward;
        MissionEvents.MissionRewarded += handler;
        Tap("PlayButton");
        RunUntil(() => RingTimer.Instance.GetTime() >= ALL_SMASHABLE_TIME);
        EngineHost.SetHeld(true);
        RunUntil(() => rewarded > 0);
        // The quest's 100 XP is added during play. The handler's total shows a single reward event
        // of 100.
        Assert.Equal(100, XPManager.Instance.GetXP());
        RunUntil(() => Object.FindObjectOfType<LevelCompleteUI>() != null);
        EngineHost.SetHeld(false);
        MissionEvents.MissionRewarded -= handler;
        Assert.Equal(100, rewarded);
        Assert.Equal(1, SaveDataManager.GetInt("NEW_COMPLETED_MISSIONS_COUNT", 0));

        bool completed = false;
        MissionEvents.MissionEvent animationDone = () => completed = true;
        MissionEvents.MissionCompleteAnimationDone += animationDone;
        // The next start plays the completion animation and shows the next quest from zero. The
        // balls button badge then counts the one newly completed mission.
        BootToStartScreen();
        ShowsOnly("Complete 3 levels");
        MissionEvents.MissionCompleteAnimationDone -= animationDone;
        Assert.True(completed);
        Assert.Equal("0/3", MissionText("Progress"));
        Assert.Equal("1", Object.FindObjectOfType<StartScreen>().transform.Find("MicroMenu/Menu/BallsButton/Badge/Number").GetComponent<Text>().text);
    }

    [Fact]
    public void TheCurrentQuestCountsRingsSmashedLevelsCompletedOrPointsScoredAndASwapOrAnotherQuestAtTheSavedIndexStartsAtZero()
    {
        BootToStartScreen();
        // One run of level one counts differently for each quest: 9 rings, 1 level or 250 points.
        foreach ((string description, string progress) in new[] { ("Smash 50 rings", "9/50"), ("Complete 3 levels", "1/3"), ("Score 500 points", "250/500") })
        {
            ShowsOnly(description);
            CompleteLevelOne();
            LevelManager.Instance.SetLevelComplete(0);
            BootToStartScreen();
            Assert.Equal(progress, MissionText("Progress"));
            if (description != "Smash 50 rings")
            {
                TapSwap();
                continue;
            }
            // As when the backend's order changes: the saved index now points at another quest.
            SaveDataManager.SetInt("current_quest_index", 1);
            // After the restart the quest at index 1 shows at 0/3, so the earlier quest's progress
            // is not carried over.
            BootToStartScreen();
            ShowsOnly("Complete 3 levels");
            Assert.Equal("0/3", MissionText("Progress"));
        }
        // Swapping from the last quest, Score 500 points, wraps to the first, again from 0.
        ShowsOnly("Smash 50 rings");
        Assert.Equal("0/50", MissionText("Progress"));
    }

    [Fact]
    public void TheStartScreenShowsTheFirstQuestInTheBackendsOrderAndASwapVideoShowsTheNextWhichARestartKeeps()
    {
        BootToStartScreen();
        Assert.Equal("Smash 50 rings", MissionText("Description"));
        Assert.Equal("0/50", MissionText("Progress"));
        Assert.Equal("+100 XP", MissionText("Reward"));
        Assert.Equal(Object.FindObjectOfType<MissionHandler>().transform, Object.FindObjectOfType<MissionWidget>().transform.parent);

        TapSwap();
        ShowsOnly("Complete 3 levels");
        Assert.Equal("+150 XP", MissionText("Reward"));

        BootToStartScreen();
        ShowsOnly("Complete 3 levels");
    }

    [Fact]
    public void OfflineTheSwapShowsTheNoConnectionPopupAndKeepsTheMission()
    {
        BootToStartScreen();
        EngineHost.Reachability = NetworkReachability.NotReachable;
        TapSwap();
        EngineHost.Frame();

        Assert.Single(Object.FindObjectsOfType<PopupNoConnection>());
        ShowsOnly("Smash 50 rings");
    }

    [Fact]
    public void TheCompletionAnimationsEndShowsTheNextMissionAndAfterTheLastTheFirst()
    {
        BootToStartScreen();
        // Index 2 points at the third quest.
        SaveDataManager.SetInt("current_quest_index", 2);
        BootToStartScreen();
        ShowsOnly("Score 500 points");

        MissionEvents.SendMissionCompleteAnimationDoneEvent();
        ShowsOnly("Smash 50 rings");
        // The index counts on to 3 instead of going back to 0 while the first quest shows. The
        // next completion gives index 4 and the second quest.
        Assert.Equal(3, SaveDataManager.GetInt("current_quest_index", 0));

        // Behind the balls screen the handler shows no card: the mission still moves on and shows on return.
        Tap("BallsButton");
        MissionEvents.SendMissionCompleteAnimationDoneEvent();
        Tap("BackButton");
        ShowsOnly("Complete 3 levels");
    }
}
