using Core.Utils;
using UnityEngine;

/// <summary>
/// Offers the rate-the-app prompt on its popup screen once one of its MenuObserver triggers is met:
/// the third session since an update, or the fifth completed challenge.
/// </summary>
public class RateAppManager : MonoSingleton<RateAppManager>, MenuObserver.IDelegate
{
    private const int SESSIONS_SINCE_UPDATE = 3;
    private const int COMPLETED_CHALLENGES = 5;

    private ScreenID m_popupScreen;

    public void SetPopupScreen(ScreenID screen)
    {
        m_popupScreen = screen;

        MenuObserver.Observer observer = new MenuObserver.Observer();
        observer.name = "RateAppManager";
        observer.observerInterface = this;
        observer.interests = new MenuObserver.Interest[]
        {
            MenuObserver.GenerateInterest(m_popupScreen, MenuObserver.Triggers.SESSIONS_SINCE_UPDATE, Operator.EQUAL, SESSIONS_SINCE_UPDATE),
            MenuObserver.GenerateInterest(m_popupScreen, MenuObserver.Triggers.COMPLETED_CHALLENGE, Operator.EQUAL, COMPLETED_CHALLENGES)
        };
        MonoSingleton<MenuObserver>.Instance.RegisterInterests(observer);
    }

    public void Notify(object data)
    {
        // The prompt is offered only while "HasRated" is 0.
        if (PlayerPrefs.GetInt("HasRated", 0) == 0)
        {
            XRHandler.TryToShowAppRater();
        }
    }
}
