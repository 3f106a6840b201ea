/*
 * Opens screens by enum value: each Screen value is turned into a prefab path, and the push,
 * replace, replace-all and pop calls go to the shared ScreenManager.
 */
using UI;
using UnityEngine;
using Core.Utils;

/// <summary>
/// Screen Manager, to add screens for consistency for when screens are changed.
/// </summary>
public class HoopSmashScreenManager : MonoBehaviour
{
    public enum Screen
    {
        START_SCREEN,
        GAME_SCREEN,
        CUSTOMISATION_SCREEN,
        GAME_OVER,
        LEVEL_COMPLETE,
        CAMEREA_FEED
    }

    /// <summary>
    /// Indexed by the Screen enum's integer value, so the entries must stay in the enum's order;
    /// START_SCREEN is 0 and maps to the first path. An enum value with no entry here throws
    /// IndexOutOfRangeException in GetScreenName.
    /// </summary>
    public static string[] ScreenNames =
    {
        "Prefabs/Screens/StartScreen",
        "Prefabs/Screens/GameScreen",
        "Prefabs/Screens/CustomiseScreen",
        "Prefabs/Screens/GameOverScreen",
        "Prefabs/Screens/LevelCompleteScreen",
        "Prefabs/Screens/CameraFeedScreen"
    };
    

    public static UI.Screen PushScreen(Screen screen, bool pushBehind = false)
    {
        string screenName = GetScreenName(screen);

        return MonoSingleton<ScreenManager>.Instance.PushScreen(screenName, pushBehind);
    }

    public static UI.Screen ReplaceScreen(Screen screen, bool pushBehind = false)
    {
        string screenName = GetScreenName(screen);

        return MonoSingleton<ScreenManager>.Instance.ReplaceScreen(screenName, pushBehind);
    }

    public static UI.Screen ReplaceAllScreens(Screen screen)
    {
        string screenName = GetScreenName(screen);

        return MonoSingleton<ScreenManager>.Instance.ReplaceAllScreens(screenName);
    }

    public static void PopScreen()
    {
        MonoSingleton<ScreenManager>.Instance.PopScreen();
    }

    private static string GetScreenName(Screen screen)
    {
        return ScreenNames[(int)screen];
    }
}
