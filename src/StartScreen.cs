using UnityEngine;

/// <summary>
/// The start screen: a tap anywhere starts the level.
/// </summary>
public class StartScreen : UI.Screen
{
    public void OnTapToPlay()
    {
        // The level and its game screen are built first, so the screen's widgets hear StartPressed.
        LevelManager.Instance.PlayAgain();
        GameEvents.SendStartPressed();
    }
}
