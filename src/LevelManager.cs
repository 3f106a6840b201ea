using Core.Utils;

/// <summary>
/// Keeps the player's level number (zero based, saved) and answers the level and chunk data the
/// ring spawner builds levels from.
/// </summary>
public class LevelManager : MonoSingleton<LevelManager>
{
    private const string CURRENT_LEVEL_KEY = "CURRENT_LEVEL";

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
        return null;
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
        return null;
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
