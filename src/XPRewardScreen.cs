using System;

/// <summary>
/// The level-up reward screen: a reward box in a colour, and a callback for when the player is
/// done with it.
/// </summary>
public class XPRewardScreen : UI.Screen
{
    public enum BoxColours
    {
        YELLOW
    }

    private BoxColours m_boxColour;

    private Action m_closedCallback;

    public void SetBoxColour(BoxColours colour)
    {
        m_boxColour = colour;
    }

    public void Config(Action closedCallback)
    {
        m_closedCallback = closedCallback;
    }
}
