using System;
using System.Collections.Generic;
#if UNITY_ADS
using UnityEngine.SceneManagement;
using UnityEngine.Monetization;

public class UnityRewardedByXR
{
    private string rewardedID;
    private string UNITY_GAME_ID = "YOUR_UNITY_GAME_ID";
    private Action<bool> onCompleteCallback;
    private bool shouldBeRewarded;

    public UnityRewardedByXR(List<string> rewarded)
    {
        rewardedID = "rewardedVideo";
        
        InitializeRewarded();
    }

    private void InitializeRewarded()
    {
        if(Monetization.isSupported)
        {
          Monetization.Initialize(UNITY_GAME_ID, false);
        }
    }

    public bool IsLoaded()
    {
        bool isLoaded = Monetization.IsReady(rewardedID);
        if (isLoaded)
        {
            XRHandler.LogFBEvent("Unity Reward Loaded");
            return true;
        }
        else
        {
            InitializeRewarded();
            return false;
        }
    }

    public void ShowRewarded(Action<bool> onComplete)
    {
        XRHandler.LogFBEvent("Unity Reward Shown");
        var options = new ShowAdCallbacks
        {
            finishCallback = HandleShowResult
        };

        var ad = Monetization.GetPlacementContent(rewardedID) as ShowAdPlacementContent;
        ad.Show(options);
        onCompleteCallback = onComplete;
    }
    void HandleShowResult(ShowResult result)
    {
        if (result == ShowResult.Finished)
        {
            XRHandler.LogFBEvent("Unity Reward Full View");
            if(onCompleteCallback != null)
            {
                onCompleteCallback(true);
            }
        }
        else
        {
            if (onCompleteCallback != null)
            {
                onCompleteCallback(false);
            }
        }
    }
}
#endif
