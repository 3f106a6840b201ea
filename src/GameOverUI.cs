using UnityEngine;

/// <summary>
/// The game over screen: continue with one last chance, or restart.
/// </summary>
public class GameOverUI : UI.Screen
{
    [SerializeField]
    private GameObject m_continueButton;

    protected override void Awake()
    {
        base.Awake();

        m_continueButton.SetActive(IsOneLastChanceAvailable());
        LevelManager.Instance.SendGameOverEvent(false);
    }

    /// <summary>
    /// Available while this level has used fewer last chances than the level settings allow;
    /// missing settings allow none.
    /// </summary>
    public static bool IsOneLastChanceAvailable()
    {
        HoopSmashServerObject.HoopSmashGameSettings gameSettings = HoopSmashGameSettingsManager.Instance.GetGameSettings();

        if (gameSettings == null || gameSettings.levelSettings == null)
        {
            return false;
        }

        return gameSettings.levelSettings.numberOfOneLastChancePerLevel > LevelManager.Instance.GetNumOneLastChancesUsed();
    }

    /// <summary>
    /// Back to the game screen, with a new ball above the ring that ended the run.
    /// </summary>
    public void OnContinuePressed()
    {
        HoopSmashScreenManager.PopScreen();
        GameEvents.SendContinueOneLastChanceEvent();
        RingSpawner.Instance.ContinueFromOneLastChance();
    }

    public void OnRestartPressed()
    {
        GameEvents.SendRestartEvent(true);
        LevelManager.Instance.PlayAgain();
    }
}
