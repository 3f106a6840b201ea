/// <summary>
/// The game over screen: continue with one last chance, or restart.
/// </summary>
public class GameOverUI : UI.Screen
{
    /// <summary>
    /// Available while the level settings allow at least one last chance per level; missing
    /// settings allow none.
    /// </summary>
    public static bool IsOneLastChanceAvailable()
    {
        HoopSmashServerObject.HoopSmashGameSettings gameSettings = HoopSmashGameSettingsManager.Instance.GetGameSettings();

        if (gameSettings == null || gameSettings.levelSettings == null)
        {
            return false;
        }

        return gameSettings.levelSettings.numberOfOneLastChancePerLevel > 0;
    }
}
