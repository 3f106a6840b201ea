using System.Collections.Generic;
using Core.Utils;
using Evrario;
using EvrarioRequests;
using HoopSmashRequest;
using HoopSmashServerObject;

/// <summary>
/// Keeps the player's level number (zero based, saved) and answers the level and chunk data the
/// ring spawner builds levels from.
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

    protected override void Init()
    {
        m_level = SaveDataManager.GetInt(CURRENT_LEVEL_KEY, 0);

        GameEvents.ShieldActivated += HandleShieldActivated;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        GameEvents.ShieldActivated -= HandleShieldActivated;
    }

    public void FetchLevels()
    {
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
        return null;
    }

    public HoopSmashServerObject.LevelChunk GetRandomMediumChunk(float patternChance)
    {
        return null;
    }

    public HoopSmashServerObject.LevelChunk GetRandomHardChunk(float patternChance)
    {
        return null;
    }

    public HoopSmashServerObject.LevelChunk GetChunkFromID(string chunkID)
    {
        LevelChunk chunk;
        m_chunks.TryGetValue(chunkID, out chunk);
        return chunk;
    }

    public void PlayAgain()
    {
    }

    /// <summary>
    /// Marks the given level complete, so the next one becomes the current level.
    /// </summary>
    public void SetLevelComplete(int level)
    {
        m_level = level + 1;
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

    private void HandleShieldActivated()
    {
        m_playerHasShield = true;
    }
}
