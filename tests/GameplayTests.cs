/*
 * Plays the level scene with the engine host's simulated hold and frame stepping, and checks how
 * rings are built, smashed and scored. It also covers game over, one last chance, shields and
 * segment colours. Most tests call StartLevel, which boots once to create the save, marks the
 * tutorial seen and boots again onto the start screen. Timing follows RingTimer's spin clock:
 * tests wait for a spin time at which the rings under the ball are smashable, then hold until a
 * condition, since smashing takes several frames. Rings() turns the spawned rings into a digit
 * string, so whole layouts can be compared exactly.
 */
using System;
using System.Linq;
using Core.Utils;
using Core.XP;
using Evrario;
using HoopSmashServerObject;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class GameplayTests : GameTest
{
    private void BootAgainstBackend()
    {
        Boot();
        HoopSmashGameSettingsManager.Instance.GetGameSettings();
        // Besides the settings, the wait covers the current level's data and four colour lists,
        // which building rings and palettes depends on.
        RunUntil(() => LevelManager.Instance.GetLevelDataForCurrentLevel() != null && HoopSmashGameSettingsManager.Instance.HasSettings()
            && ColorManager.Instance.colorLists.Count == 4);
    }

    /// <summary>
    /// Boots with the tutorial done and taps play on the start screen.
    /// </summary>
    private void StartLevel()
    {
        BootAgainstBackend();
        // The flag is saved during the first session and takes effect only on the reload, which is
        // why the boot runs twice.
        SaveDataManager.SetBool(BucketXP.HAS_SEEN_FTUE, true);
        BootAgainstBackend();
        Tap("PlayButton");
    }

    private static void HoldUntil(Func<bool> condition)
    {
        EngineHost.SetHeld(true);
        RunUntil(condition);
        // The hold is released only once the condition holds. The extra frame lets the game see
        // the release before the caller asserts.
        EngineHost.SetHeld(false);
        EngineHost.Frame();
    }

    private static void SpinUntil(float time)
    {
        // This waits on the ring spin clock, not wall time, and that clock stops while the ball is
        // held.
        RunUntil(() => RingTimer.Instance.GetTime() >= time);
    }

    private static bool Showing<T>() where T : Object
    {
        return Object.FindObjectOfType<T>() != null;
    }

    /// <summary>
    /// The rings in play from the top, each as its number of smashable segments.
    /// </summary>
    private static string Rings()
    {
        // Each ring becomes one digit: the count of its Smashable-tagged descendants, inactive
        // ones included. A ring with ten or more segments would give two digits, so the string
        // reads cleanly only while each count stays below ten.
        return string.Concat(RingSpawner.Instance.GetComponentsInChildren<Ring>(true)
            .Select(ring => ring.GetComponentsInChildren<Transform>(true).Count(segment => segment.CompareTag("Smashable"))));
    }

    [Fact]
    public void TheFirstRunPlaysTheTutorialToTheFinishThenPlayStartsLevelOne()
    {
        bool ftueComplete = false;
        GameEvents.BasicDelegate handler = () => ftueComplete = true;
        // The static event is hooked before the boot, so a tutorial completion during the held run
        // is caught.
        GameEvents.FTUEComplete += handler;
        BootAgainstBackend();
        // A first launch plays the tutorial layout, which has three rings.
        Assert.Equal(3, RingSpawner.Instance.GetRingsLeft());

        HoldUntil(() => Showing<StartScreen>());
        GameEvents.FTUEComplete -= handler;
        Assert.True(FTUE.GetDone());
        Assert.True(ftueComplete);
        // The tutorial's smashes add nothing to the score.
        Assert.Equal(0, ScoreManager.Instance.score);

        Tap("PlayButton");
        Assert.True(Showing<GameScreen>());
        // Play then builds level 1 with nine rings.
        Assert.Equal(9, RingSpawner.Instance.GetRingsLeft());
    }

    [Fact]
    public void ALevelIsBuiltFromItsDocumentTheSameEveryTimeAndPastTheListFromTheSettings()
    {
        StartLevel();
        // Level 1's layout matches this exact string on every run, so it does not vary between
        // runs.
        Assert.Equal("1443434430", Rings());
        // The finish ring has no spin time and stays still.
        Assert.Equal(0f, Object.FindObjectOfType<RingFinish>().transform.eulerAngles.y);

        // Level 2 weighs easy 0.8 and medium 0.2: no hard chunk, so no one-segment hoop.
        LevelManager.Instance.SetLevelComplete(1);
        LevelManager.Instance.PlayAgain();
        EngineHost.Frame();
        string level2 = Rings();
        Assert.Equal(11, RingSpawner.Instance.GetRingsLeft());
        // Substring(1) skips the first ring, and no later ring may have just one smashable
        // segment.
        Assert.DoesNotContain("1", level2.Substring(1));
        LevelManager.Instance.PlayAgain();
        EngineHost.Frame();
        // A second PlayAgain on level 2 gives the same string, so the level's random picks repeat
        // for the same level.
        Assert.Equal(level2, Rings());

        LevelManager.Instance.SetLevelComplete(5);
        LevelManager.Instance.PlayAgain();
        // Without an extra frame, GetRingsLeft already gives the new level's count of 21 right
        // after PlayAgain.
        Assert.Equal(21, RingSpawner.Instance.GetRingsLeft());
    }

    [Fact]
    public void HoldingSmashesRingsForComboPointsAndReleasingLetsThemSpin()
    {
        StartLevel();
        SpinUntil(ALL_SMASHABLE_TIME);
        EngineHost.SetHeld(true);
        // At 1.85 s the top rings are smashable. Holding until six remain smashes three in one
        // combo, and the pop-up shows +9.
        RunUntil(() => RingSpawner.Instance.GetRingsLeft() == 6);
        Assert.Equal("+9", Object.FindObjectOfType<HoopPoint>().GetComponent<Text>().text);
        float frozen = RingTimer.Instance.GetTime();
        EngineHost.Frame();
        // The spin clock stays frozen while held: after one more frame the time is unchanged.
        Assert.Equal(frozen, RingTimer.Instance.GetTime());

        // Combos 1, 2 and 3 at level 1 (x1.5): 2 + 5 + 9.
        EngineHost.SetHeld(false);
        RunUntil(() => RingTimer.Instance.GetTime() > frozen);
        int score = ScoreManager.Instance.score;
        // The three combos give a floor of 16, and the score label shows the same number as the
        // score.
        Assert.InRange(score, 16, 16 + 14);
        Assert.Equal(score.ToString(), Object.FindObjectOfType<ScoreWidget>().transform.Find("Score").GetComponent<Text>().text);
    }

    [Fact]
    public void TheScoreIsTheComboSumTimesTheLevelMultiplierRoundedUp()
    {
        BootAgainstBackend();
        LevelManager.Instance.SetLevelComplete(2);

        // Level 3 with multiplier 1.5 gives 4.5 a ring: combo 1 adds 5, combo 2 adds 4.5 * 3.
        ScoreManager.Instance.AddToScore(1);
        // Rounding up turns combo 2's 13.5 into 14, so the total is 5 + 14 = 19.
        Assert.Equal(5, ScoreManager.Instance.score);
        ScoreManager.Instance.AddToScore(2);
        Assert.Equal(5 + 14, ScoreManager.Instance.score);
    }

    [Fact]
    public void AtTheFinishTheLevelIsCompleteAndNextBuildsTheNextLevel()
    {
        StartLevel();
        SpinUntil(ALL_SMASHABLE_TIME);
        // One hold from the all-smashable time reaches the finish of level 1.
        HoldUntil(() => Showing<LevelCompleteUI>());

        Assert.Equal(1, LevelManager.Instance.GetLevel());
        // Finishing without dying raises both the no-death counter and the challenge counter to 1,
        // and a game-finish event is logged.
        Assert.Equal(1, SaveDataManager.GetInt("LEVELS_COMPLETED_WITHOUT_DYING", 0));
        Assert.Equal(1, SaveDataManager.GetInt("CHALLENGES_COMPLETED", 0));
        Assert.Contains(XRAppEventName.GameFinish, Facebook.Unity.FB.LoggedEvents);

        Tap("NextButton");
        Assert.True(Showing<GameScreen>());
        // Next builds level 2 with eleven rings, the same count PlayAgain gives in the layout
        // test.
        Assert.Equal(11, RingSpawner.Instance.GetRingsLeft());
    }

    [Fact]
    public void ASolidSegmentEndsTheRunWithOneLastChanceAndRestartKeepsTheBest()
    {
        StartLevel();
        // Holding from spin time 0 hits a solid segment after one ring: the score is 2, and the
        // game-over UI, its wipe and KillMe all appear.
        HoldUntil(() => Showing<GameOverUI>());
        Assert.Equal(2, ScoreManager.Instance.score);
        Assert.True(Showing<GameOverWipe>());
        Assert.True(Showing<KillMe>());
        Assert.Contains(XRAppEventName.GameFail, Facebook.Unity.FB.LoggedEvents);

        Tap("ContinueButton");
        Assert.True(Showing<GameScreen>());
        Ring topRing = RingSpawner.Instance.GetTopRing();
        // Continuing puts the ball 0.15 above the new top ring, compared to three decimal places,
        // and then the wipe clears.
        Assert.Equal(topRing.transform.position.y + 0.15f, Object.FindObjectOfType<PlayerBall>().transform.position.y, 3);
        RunUntil(() => !Showing<GameOverWipe>());

        HoldUntil(() => Showing<GameOverUI>());
        // A second death offers no continue, since the default allows one last chance per level.
        Assert.Null(GameObject.Find("ContinueButton"));

        Tap("RestartButton");
        Assert.Equal(0, ScoreManager.Instance.score);
        // Restart zeroes the score, keeps the best of 2 and rebuilds level 1's nine rings.
        Assert.Equal(2, ScoreManager.Instance.bestScore);
        Assert.Equal(9, RingSpawner.Instance.GetRingsLeft());
        RunUntil(() => !Showing<KillMe>());
    }

    [Fact]
    public void OneLastChanceIsAvailableUpToTheLevelSettingsNumberPerLevel()
    {
        BootAgainstBackend();
        HoopSmashGameSettings.LevelSettings levelSettings = HoopSmashGameSettingsManager.Instance.GetGameSettings().levelSettings;
        // Availability compares the uses so far with numberOfOneLastChancePerLevel. One use
        // exhausts the default, a limit of 2 reopens it, and a second use closes it again.
        // PlayAgain resets the count, and a limit of 0 closes it even with no uses.
        Assert.True(GameOverUI.IsOneLastChanceAvailable());
        GameEvents.SendContinueOneLastChanceEvent();
        Assert.False(GameOverUI.IsOneLastChanceAvailable());
        levelSettings.numberOfOneLastChancePerLevel = 2;
        Assert.True(GameOverUI.IsOneLastChanceAvailable());
        GameEvents.SendContinueOneLastChanceEvent();
        Assert.False(GameOverUI.IsOneLastChanceAvailable());

        LevelManager.Instance.PlayAgain();
        Assert.True(GameOverUI.IsOneLastChanceAvailable());
        levelSettings.numberOfOneLastChancePerLevel = 0;
        Assert.False(GameOverUI.IsOneLastChanceAvailable());
    }

    [Fact]
    public void ChunksArePickedByDifficultyAndThePatternChanceRepeatsTheLastOne()
    {
        BootAgainstBackend();
        LevelChunk easy = LevelManager.Instance.GetRandomEasyChunk(0f);
        Assert.Equal(0, easy.difficulty);
        // At a pattern chance of 100 the easy pick returns the same chunk instance as the previous
        // pick. Difficulty is 0, 1 and 2 for easy, medium and hard.
        Assert.Same(easy, LevelManager.Instance.GetRandomEasyChunk(100f));
        Assert.Equal(1, LevelManager.Instance.GetRandomMediumChunk(100f).difficulty);
        Assert.Equal(2, LevelManager.Instance.GetRandomHardChunk(0f).difficulty);
    }

    [Fact]
    public void TheFreeFirstShieldIsOfferedAfterTheFirstSmashAndTakesTheNextSolidHit()
    {
        StartLevel();
        HoldUntil(() => RingSpawner.Instance.GetRingsLeft() == 8);
        // The shield offer appears only after the first ring is smashed, together with its
        // tutorial hint.
        RunUntil(() => GameObject.Find("ShieldButton") != null);
        Assert.NotNull(GameObject.Find("ShieldFTUE"));

        Tap("ShieldButton");
        Assert.True(LevelManager.Instance.DoesPlayerHaveShield());
        // Using the shield is saved, so the free first shield counts as used.
        Assert.True(SaveDataManager.GetBool("HAS_USED_SHIELD_BEFORE", false));

        // Rings 1 to 3 are smashable now and ring 4 is solid: the shield breaks it instead.
        HoldUntil(() => !LevelManager.Instance.DoesPlayerHaveShield());
        Assert.True(Showing<GameScreen>());
        // Starting from 8 rings, three are smashed and the solid fourth is broken by the shield,
        // leaving 4, with the run still going.
        Assert.Equal(4, RingSpawner.Instance.GetRingsLeft());
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void AShieldUnspentAtTheFinishIsDroppedAtTheNextLevelUnlessItPersists(bool shieldPersists)
    {
        StartLevel();
        HoldUntil(() => RingSpawner.Instance.GetRingsLeft() == 8);
        RunUntil(() => GameObject.Find("ShieldButton") != null);
        Tap("ShieldButton");
        SpinUntil(1.8f);
        // After the shield is bought, holding from 1.8 s reaches the finish without touching a
        // solid part, so the shield is still unspent.
        HoldUntil(() => Showing<LevelCompleteUI>());
        Assert.True(LevelManager.Instance.DoesPlayerHaveShield());

        HoopSmashGameSettingsManager.Instance.GetGameSettings().gameplaySettings.shieldPersists = shieldPersists;
        Tap("NextButton");
        // After Next, the shield state equals whatever shieldPersists was set to in the live
        // settings just before.
        Assert.Equal(shieldPersists, LevelManager.Instance.DoesPlayerHaveShield());
    }

    [Fact]
    public void TheBestScoreIsHiddenDuringARunStartedByPlayAndShownAgainAfterRestart()
    {
        StartLevel();
        // A run started from Play hides the Best label, and Restart shows it again.
        Assert.False(Object.FindObjectOfType<ScoreWidget>().transform.Find("Best").gameObject.activeSelf);

        HoldUntil(() => Showing<GameOverUI>());
        Tap("RestartButton");
        Assert.True(Object.FindObjectOfType<ScoreWidget>().transform.Find("Best").gameObject.activeSelf);
    }

    [Fact]
    public void TheLevelTakesAServerPaletteAndColoursItsSegmentsByKind()
    {
        StartLevel();
        // These are the server palette's solid colours. Whichever list the level picks, its
        // SOLID_TOP colour must be one of them.
        Color[] solids = new[] { "#5E2750", "#1B1B3A", "#33658A", "#2E2E3A" }.Select(html => { Color c; ColorUtility.TryParseHtmlString(html, out c); return c; }).ToArray();

        Color solid = ColorManager.Instance.GetColorFromlocation(PaletteManager.ColourLocation.SOLID_TOP);
        Assert.Contains(solid, solids);
        MeshRenderer segment = RingSpawner.Instance.GetComponentsInChildren<MeshRenderer>().First(renderer => renderer.CompareTag("Solid"));
        // The first Solid-tagged segment renders in that same colour.
        Assert.Equal(solid, segment.material.color);
    }
}
