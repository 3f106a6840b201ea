using UnityEngine;
using Core.Utils;
using Core.Ads;
using Core.Audio;
using Core.XP;
using System.Collections;

public class LevelCompleteUI : UI.Screen
{
    [SerializeField]
    private XPBar m_xpBar = null;

    [SerializeField]
    private UI.FillXPBarButton m_fillXPBarButton = null;

    protected override void Start()
    {
        base.Start();
        
        // Counts consecutive completions without dying. This screen only ever increments it.
        int levelsCompletedWithoutDying = SaveDataManager.GetInt("LEVELS_COMPLETED_WITHOUT_DYING", 0);
        levelsCompletedWithoutDying++;
        SaveDataManager.SetInt("LEVELS_COMPLETED_WITHOUT_DYING", levelsCompletedWithoutDying);
        
        MonoSingleton<LevelManager>.Instance.SendGameOverEvent(true);
        
        SetChallengeComplete();

        StartCoroutine(GiveLevelXP());
    }

    /// <summary>
    /// The level's score is given as XP once the bar has subscribed (its Start runs after this
    /// one); the fill button decides on the XP from before the award.
    /// </summary>
    private IEnumerator GiveLevelXP()
    {
        yield return null;

        int xp = MonoSingleton<ScoreManager>.Instance.GetAndResetScoreThisLevel();
        m_fillXPBarButton.Config(xp);
        MonoSingleton<XPManager>.Instance.GiveXP(xp);
    }

    /// <summary>
    /// A bar still filling jumps to its end first; after a level up the next level starts once
    /// the reward screen closes.
    /// </summary>
    public void OnNextLevelPressed()
    {
        m_xpBar.InterruptBar(NextLevel);
    }

    private void NextLevel()
    {
        
        XRHandler.InterstitialCounter ++;
        XRHandler.RateCounter ++;
        
        
        // The counters rise before these checks: an interstitial shows on every 2nd press, and a
        // rating prompt on every 3rd press unless HasRated is nonzero.
        if(XRHandler.InterstitialCounter % 2 == 0)
        {
            XRHandler.ShowInterstitial(() => { } );
        }
        
        if(XRHandler.RateCounter % 3 == 0 && PlayerPrefs.GetInt("HasRated", 0) == 0)
        {
           XRHandler.TryToShowAppRater();
        }
        
        // The screen is hidden before the level restarts.
        gameObject.SetActive(false);
        MonoSingleton<LevelManager>.Instance.PlayAgain();
        MonoSingleton<AudioManager>.Instance.PlayOneShot(AudioClips.BUTTON_POSITIVE, 2);
        
        // Always.
        TryShowInterstitial();
    }
    
    // -------------------------------------------------------------------------------- TryShowInterstitial
    private void TryShowInterstitial()
    {
        MonoSingleton<AdsManager>.Instance.TryToShowInterstitial("interstitial_gameover", null);
    }

    private void SetChallengeComplete()
    {
        int challengesCompleted = SaveDataManager.GetInt("CHALLENGES_COMPLETED", 0);
        
        challengesCompleted++;
        
        SaveDataManager.SetInt("CHALLENGES_COMPLETED", challengesCompleted);

        // The trigger receives the new total, for example 5 after the fifth completion.
        MonoSingleton<MenuObserver>.Instance.FireTrigger(MenuObserver.Triggers.COMPLETED_CHALLENGE, challengesCompleted);
    }
}
