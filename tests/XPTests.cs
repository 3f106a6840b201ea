/*
 * Drives the XP system through the booted game and checks the bar texts, the fill button, the
 * reward screen and the item rolls. Each test boots with the tutorial flag set and the settings,
 * level data and item catalogue loaded. It then completes a level, or adds XP and score by hand
 * and pushes the level-complete screen. Tests edit the XP settings object returned by the settings
 * manager, and XPManager then acts on those changes.
 */
using System.Linq;
using Core.Utils;
using Core.XP;
using Evrario;
using Evrario.Market;
using UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;
using XPSystemSettings = LanneVik.GameSettings.XPSystemSettings;
using CategoryChance = LanneVik.GameSettings.CategoryChance;

public class XPTests : GameTest
{
    /// <summary>
    /// Boots on the save data so far until the settings and the current level are in.
    /// </summary>
    private void BootAgainstBackend()
    {
        Boot();
        HoopSmashGameSettingsManager.Instance.GetGameSettings();
        // Steps frames until the settings and the current level's data are both present.
        RunUntil(() => HoopSmashGameSettingsManager.Instance.HasSettings() && LevelManager.Instance.GetLevelDataForCurrentLevel() != null);
    }

    /// <summary>
    /// Boots twice (the player made, then with the tutorial done) until the item catalogue is in; returns the XP settings.
    /// </summary>
    private XPSystemSettings BootToStartScreen()
    {
        BootAgainstBackend();
        SaveDataManager.SetBool(BucketXP.HAS_SEEN_FTUE, true);
        BootAgainstBackend();
        // A positive balance of the default ball marks the inventory as loaded, and the later item
        // rolls depend on it.
        RunUntil(() => InventoryItemManager.Instance.GetInventoryItemBalance("ball_peelsphere") > 0);
        return HoopSmashGameSettingsManager.Instance.GetGameSettings().xpSystemSettings;
    }

    private static string Text<T>(string path) where T : Component
    {
        // Takes the first T in the scene, finds the child at the path and reads its Text; a
        // missing object, child or component throws.
        return Object.FindObjectOfType<T>().transform.Find(path).GetComponent<Text>().text;
    }

    private static bool Owns(string clientID)
    {
        return InventoryItemManager.Instance.GetPlayerOwnsInventoryItem(InventoryItemManager.Instance.GetInventoryItemWithClientID(clientID));
    }

    [Fact]
    public void CompletingALevelFillsTheBarByTheLevelsScore()
    {
        XPSystemSettings settings = BootToStartScreen();
        settings.xpLevelSettings[1].xpToComplete = 1000;
        CompleteLevelOne();

        // The XP comes a frame after the screen; then the bar fills within the settings' longest wait, counted in fixed steps.
        int score = ScoreManager.Instance.score;
        for (int frame = 0; Text<XPBar>("XP") != score + "/1000"; frame++)
        {
            // The bound is 5 frames of slack plus the longest wait in fixed steps; with a 2-second
            // wait and a 0.02 step, that is 105 frames.
            Assert.True(frame <= 5 + settings.xpBarMaxWaitTime / Time.fixedDeltaTime, "filling past the longest wait");
            EngineHost.Frame();
        }
        Assert.Equal(score, XPManager.Instance.GetXP());
        // Once the score has been awarded as XP, the per-level score has already been reset.
        Assert.Equal(0, ScoreManager.Instance.GetAndResetScoreThisLevel());
        Assert.False(GameObject.Find("FillXPBar").transform.Find("FillXPBarButton").gameObject.activeSelf);

        Tap("XPBar");
        // The tooltip shows the XP still missing; a score of 150 gives "850 XP to the next level".
        Assert.Equal((1000 - score) + " XP to the next level", Text<XPBar>("ToolTip/Text"));
    }

    [Fact]
    public void ALevelUpShowsTheRewardItemThePlayerThenOwnsAndNextWaitsForIt()
    {
        BootToStartScreen();
        CompleteLevelOne();

        // Next while the bar fills: the level up is applied at once and the next level waits for the reward.
        RunUntil(() => XPManager.Instance.GetXP() == ScoreManager.Instance.score);
        Tap("NextButton");
        RunUntil(() => Object.FindObjectOfType<XPRewardScreen>() != null);
        // The award passes the level-1 threshold, so the level is 2 before the reward is
        // collected.
        Assert.Equal(2, XPManager.Instance.GetLevel());
        string item = Text<XPRewardScreen>("ItemName");
        Assert.Contains(item, new[] { "BeachBall", "DiscoBall", "LavaBall" });
        Assert.True(Owns(item));

        Tap("CollectButton");
        // Collecting closes the reward screen and returns to the game screen.
        Assert.NotNull(Object.FindObjectOfType<GameScreen>());
        Assert.Null(Object.FindObjectOfType<XPRewardScreen>());
    }

    [Fact]
    public void TheFillButtonShowsNearTheNextLevelAndItsVideoFillsTheBarToIt()
    {
        BootToStartScreen();
        XPManager.Instance.GiveXP(60);
        for (int i = 0; i < 5; i++)
        {
            ScoreManager.Instance.AddToScore(1);
        }
        // Pushing the level-complete screen awards the pending score, and the bar counts up toward
        // 70.
        HoopSmashScreenManager.PushScreen(HoopSmashScreenManager.Screen.LEVEL_COMPLETE);

        // 70 of 80: the 10 missing is within the range of 20.
        RunUntil(() => Text<XPBar>("XP") == "70/80");
        GameObject button = GameObject.Find("FillXPBarButton");
        button.GetComponent<Button>().onClick.Invoke();
        // The XP waits for the video to finish.
        Assert.Equal(70, XPManager.Instance.GetXP());
        RunUntil(() => Object.FindObjectOfType<XPRewardScreen>() != null);
        Assert.Equal(2, XPManager.Instance.GetLevel());
        // After the video the level is 2 and the button stays hidden.
        Assert.False(button.activeSelf);

        Tap("CollectButton");
        // After the level up the bar restarts at 0 against level 2's threshold of 120.
        Assert.Equal("0/120", Text<XPBar>("XP"));
        Assert.Equal("2", Text<XPBar>("Level"));
    }

    [Fact]
    public void TheFillButtonHidesWhenTheAwardLevelsUpTheRestIsOutOfRangeOrOffline()
    {
        BootToStartScreen();
        XPManager.Instance.GiveXP(60);
        HoopSmashScreenManager.PushScreen(HoopSmashScreenManager.Screen.LEVEL_COMPLETE);
        FillXPBarButton fill = Object.FindObjectOfType<FillXPBarButton>();
        GameObject button = fill.transform.Find("FillXPBarButton").gameObject;

        // At 60 of 80, an award of 10 leaves the button shown, and 20 reaches 80 and levels up, so
        // it hides. The test name counts 0 as leaving the rest out of range, and no network hides
        // the button even for 10.
        fill.TryShowButton(10);
        Assert.True(button.activeSelf);
        fill.TryShowButton(20);
        Assert.False(button.activeSelf);
        fill.TryShowButton(0);
        Assert.False(button.activeSelf);
        EngineHost.Reachability = NetworkReachability.NotReachable;
        fill.TryShowButton(10);
        Assert.False(button.activeSelf);
    }

    [Fact]
    public void PastTheLastLevelTheLastLevelsThresholdHolds()
    {
        BootAgainstBackend();
        // Level 12 is saved past the last settings entry, whose levelNumber is 10, so the
        // following boot reads it.
        SaveDataManager.SetInt(BucketXP.LEVEL, 12);
        BootToStartScreen();

        Assert.Equal(500, XPManager.Instance.GetNextLevelXPForLevel());
        Assert.Equal(10, XPManager.Instance.GetSettingsForCurrentLevel().levelNumber);
        Assert.False(XPManager.Instance.CheckLevelUp(499));
        // CheckLevelUp also raises the level, so the same call that returns true moves it from 12
        // to 13.
        Assert.True(XPManager.Instance.CheckLevelUp(500));
        Assert.Equal(13, XPManager.Instance.GetLevel());
    }

    [Fact]
    public void RollsSkipUnlockedZeroChanceAndZeroWeightAndTheOverrideComesFirst()
    {
        XPSystemSettings settings = BootToStartScreen();
        XPManager xp = XPManager.Instance;

        // Common: PeelSphere is the default and the perks have no chance, so BeachBall; once owned, nothing.
        Assert.Equal("BeachBall", xp.GetItemBasedOnRarity(new[] { "common" }).clientID);
        Assert.Equal(2, xp.GetNumOfItemsInRarityLeftToUnlock(new[] { "rare" }));
        // Forty draws are deduplicated and sorted, and they must cover both rare balls.
        string[] rare = Enumerable.Range(0, 40).Select(i => xp.GetItemBasedOnRarity(new[] { "rare" }).clientID).Distinct().OrderBy(id => id).ToArray();
        Assert.Equal(new[] { "DiscoBall", "LavaBall" }, rare);

        // A category of weight 0 is never rolled; all weights 0 give no item.
        settings.xpLevelSettings[0].categoryChance = new[] { new CategoryChance { category = "perks", percentage = 0 }, new CategoryChance { category = "balls", percentage = 100 } };
        Assert.All(Enumerable.Range(0, 20), i => Assert.Equal("balls", xp.CalculateItemToUnlock().category));
        settings.xpLevelSettings[0].categoryChance[1].percentage = 0;
        Assert.Null(xp.CalculateItemToUnlock());
        // Left in the level's categories: the two perks and three balls.
        Assert.Equal(5, xp.NumberOfItemsLeftToUnlock());

        settings.xpLevelSettings[0].categoryChance[1].percentage = 100;
        // The override is chosen while it is still unowned.
        settings.xpLevelSettings[0].unlockClientIDOverride = "LavaBall";
        Assert.Equal("LavaBall", xp.CalculateItemToUnlock().clientID);
        MutationHistoryManager.Instance.DoInventoryTransaction("ball_lavaball", 1);
        MutationHistoryManager.Instance.DoInventoryTransaction("ball_beachball", 1);
        // With LavaBall and BeachBall owned, the override is passed over and DiscoBall remains; no
        // common item is left.
        Assert.Equal("DiscoBall", xp.CalculateItemToUnlock().clientID);
        Assert.Null(xp.GetItemBasedOnRarity(new[] { "common" }));
    }
}
