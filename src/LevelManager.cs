using System.Collections.Generic;
using Core.Utils;
using Core.XP;
using Evrario;
using EvrarioRequests;
using HoopSmashRequest;
using HoopSmashServerObject;

/// <summary>
/// Keeps the player's level number (zero based, saved) and answers the level and chunk data the
/// ring spawner builds levels from. Runs the level: start, finish, game over and the last chances.
/// </summary>
public class LevelManager : MonoSingleton<LevelManager>
{
    private const string CURRENT_LEVEL_KEY = "CURRENT_LEVEL";

    // A week: the cached levels answer first, so the game can start without the backend.
    private const int LEVELS_CACHE_TIME = 7 * 24 * 60 * 60 * 1000;

    private List<Level> m_levels = new List<Level>();

    private Dictionary<string, LevelChunk> m_chunks = new Dictionary<string, LevelChunk>();

    private int m_level;

    private bool m_playerHasShield;

    private LevelChunk m_lastChunk;

    private int m_oneLastChancesUsed;

    protected override void Init()
    {
        m_level = SaveDataManager.GetInt(CURRENT_LEVEL_KEY, 0);

        GameEvents.ShieldActivated += HandleShieldActivated;
        GameEvents.HitFinish += HandleHitFinish;
        GameEvents.GameOver += HandleGameOver;
        GameEvents.ContinueOneLastChance += HandleContinueOneLastChance;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        GameEvents.ShieldActivated -= HandleShieldActivated;
        GameEvents.HitFinish -= HandleHitFinish;
        GameEvents.GameOver -= HandleGameOver;
        GameEvents.ContinueOneLastChance -= HandleContinueOneLastChance;
    }

    public void FetchLevels()
    {
        // Levels are built with the game settings, so those are asked for with the levels.
        HoopSmashGameSettingsManager.Instance.GetGameSettings();

        BaseOptions options = new BaseOptions();
        options.cacheTimeOut = LEVELS_CACHE_TIME;
        LevelRequest.GetLevels(options, null, null, null, HandleLevelsReceived, HandleLevelsReceived);
    }

    /// <summary>
    /// The levels are the hits in the server's order; their chunks come as helper objects.
    /// </summary>
    private void HandleLevelsReceived(ResponseObjectHandler objHandler)
    {
        m_levels.Clear();
        for (int i = 0; i < objHandler.GetNumHits(); i++)
        {
            m_levels.Add(objHandler.GetHitFromIndex<Level>(i));
        }

        m_chunks.Clear();
        foreach (LevelChunk chunk in objHandler.GetHelperObjects<LevelChunk>())
        {
            m_chunks[chunk.objectID] = chunk;
        }
    }

    public int GetLevel()
    {
        return m_level;
    }

    /// <summary>
    /// Null when there is no level document for the current level, so the level is randomised.
    /// </summary>
    public HoopSmashServerObject.Level GetLevelDataForCurrentLevel()
    {
        return m_level < m_levels.Count ? m_levels[m_level] : null;
    }

    public HoopSmashServerObject.LevelChunk GetRandomEasyChunk(float patternChance)
    {
        return GetRandomChunk(RingSpawner.Difficulty.EASY, patternChance);
    }

    public HoopSmashServerObject.LevelChunk GetRandomMediumChunk(float patternChance)
    {
        return GetRandomChunk(RingSpawner.Difficulty.MEDIUM, patternChance);
    }

    public HoopSmashServerObject.LevelChunk GetRandomHardChunk(float patternChance)
    {
        return GetRandomChunk(RingSpawner.Difficulty.HARD, patternChance);
    }

    /// <summary>
    /// A random chunk of the difficulty; with the pattern chance (percent) the last chunk picked is
    /// repeated when it has that difficulty. Null when there is no chunk of the difficulty.
    /// </summary>
    private LevelChunk GetRandomChunk(RingSpawner.Difficulty difficulty, float patternChance)
    {
        if (m_lastChunk != null && m_lastChunk.difficulty == (int)difficulty && UnityEngine.Random.Range(0f, 100f) < patternChance)
        {
            return m_lastChunk;
        }

        List<LevelChunk> chunks = new List<LevelChunk>();
        foreach (LevelChunk chunk in m_chunks.Values)
        {
            if (chunk.difficulty == (int)difficulty)
            {
                chunks.Add(chunk);
            }
        }

        if (chunks.Count == 0)
        {
            return null;
        }

        m_lastChunk = chunks[UnityEngine.Random.Range(0, chunks.Count)];
        return m_lastChunk;
    }

    public HoopSmashServerObject.LevelChunk GetChunkFromID(string chunkID)
    {
        LevelChunk chunk;
        m_chunks.TryGetValue(chunkID, out chunk);
        return chunk;
    }

    /// <summary>
    /// Builds the current level afresh (same rings, spin from the start, new colours) on the game
    /// screen. An unspent shield is dropped unless the settings say that it persists.
    /// </summary>
    public void PlayAgain()
    {
        m_lastChunk = null;
        m_oneLastChancesUsed = 0;
        var gameSettings = HoopSmashGameSettingsManager.Instance.GetGameSettings();
        if (gameSettings == null || gameSettings.gameplaySettings == null || gameSettings.gameplaySettings.shieldPersists == false)
        {
            m_playerHasShield = false;
        }
        RingTimer.Instance.SetTime(0f);
        RingTimer.Instance.SetSlowMo(1f);
        ColorManager.Instance.SetRandomColor();

        RingSpawner.Instance.DestroyRings();
        RingSpawner.Instance.CreateLevel(m_level);

        HoopSmashScreenManager.ReplaceAllScreens(HoopSmashScreenManager.Screen.GAME_SCREEN);
    }

    public int GetNumOneLastChancesUsed()
    {
        return m_oneLastChancesUsed;
    }

    /// <summary>
    /// Makes the given level (zero based) the current one: the next level once one is complete.
    /// </summary>
    public void SetLevelComplete(int level)
    {
        m_level = level;
        SaveDataManager.SetInt(CURRENT_LEVEL_KEY, m_level);
    }

    public void SendGameOverEvent(bool won)
    {
        XRHandler.LogFBEvent(won ? XRAppEventName.GameFinish : XRAppEventName.GameFail);
    }

    /// <summary>
    /// The debug page's shield switch counts as a shield too.
    /// </summary>
    public bool DoesPlayerHaveShield()
    {
        return m_playerHasShield || HoopSmashDebugPage.HasShield;
    }

    public void SpendShield()
    {
        m_playerHasShield = false;
    }

    private void HandleShieldActivated()
    {
        m_playerHasShield = true;
    }

    /// <summary>
    /// The tutorial's finish marks the tutorial done and leads to the start screen; a level's
    /// finish saves the next level and shows the level complete screen.
    /// </summary>
    private void HandleHitFinish()
    {
        SoundManager.Instance.PlayClip(AudioClipName.levelCompleteClip);

        if (FTUE.GetDone() == false)
        {
            SaveDataManager.SetBool(BucketXP.HAS_SEEN_FTUE, true);
            GameEvents.SendFTUECompleteEvent();
            HoopSmashScreenManager.ReplaceAllScreens(HoopSmashScreenManager.Screen.START_SCREEN);
            return;
        }

        SetLevelComplete(m_level + 1);
        GameEvents.SendLevelCompleteEvent();
        HoopSmashScreenManager.PushScreen(HoopSmashScreenManager.Screen.LEVEL_COMPLETE);
    }

    private void HandleGameOver()
    {
        HoopSmashScreenManager.PushScreen(HoopSmashScreenManager.Screen.GAME_OVER);
    }

    private void HandleContinueOneLastChance()
    {
        m_oneLastChancesUsed++;
    }
}
