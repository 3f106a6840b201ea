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
    /// Boots against the backend on the save data so far, with the tutorial done, until a mission shows.
    /// </summary>
    private void BootToStartScreen()
    {
        Boot();
        SaveDataManager.SetBool(BucketXP.HAS_SEEN_FTUE, true);
        if (Object.FindObjectOfType<StartScreen>() == null)
        {
            BootToStartScreen();
        }
        RunUntil(() => Object.FindObjectOfType<MissionWidget>() != null);
    }

    private static string MissionText(string child)
    {
        return Object.FindObjectOfType<MissionWidget>().transform.Find(child).GetComponent<Text>().text;
    }

    private static void ShowsOnly(string description)
    {
        RunUntil(() => Object.FindObjectsOfType<MissionWidget>().Length == 1 && MissionText("Description") == description);
    }

    private static void TapSwap()
    {
        Object.FindObjectOfType<MissionWidget>().transform.Find("SwapButton").GetComponent<Button>().onClick.Invoke();
        EngineHost.Frame();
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
        SaveDataManager.SetInt("current_quest_index", 2);
        BootToStartScreen();
        ShowsOnly("Score 500 points");

        MissionEvents.SendMissionCompleteAnimationDoneEvent();
        ShowsOnly("Smash 50 rings");
        Assert.Equal(3, SaveDataManager.GetInt("current_quest_index", 0));
    }
}
