using Core.Utils;

/// <summary>
/// Holds the screen on which the rate-the-app popup is offered.
/// </summary>
public class RateAppManager : MonoSingleton<RateAppManager>
{
    private ScreenID m_popupScreen;

    protected override void Init()
    {
    }

    public void SetPopupScreen(ScreenID screen)
    {
        m_popupScreen = screen;
    }
}
