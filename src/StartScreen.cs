using UnityEngine;

/// <summary>
/// The start screen: a tap anywhere starts the level.
/// </summary>
public class StartScreen : UI.Screen
{
    public void OnTapToPlay()
    {
        GameEvents.SendStartPressed();
    }
}
