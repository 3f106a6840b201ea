/*
 * Shows a Unity Monetization video interstitial and reports back to the caller. The constructor
 * initializes the SDK. Callers poll IsLoaded, which logs an event when the placement is ready and
 * otherwise re-runs initialization. They then call ShowInterstitial, whose finish callback invokes
 * the caller's action.
 */
using System;
using UnityEngine;
using UnityEngine.Monetization;

public class UnityInterstitialByXR
{
    // Define placement IDs
    private const string InterstitialID = "video";
    private string UNITY_GAME_ID = "YOUR_UNITY_GAME_ID"; // Use your actual game ID here

    private Action onCompleteCallback;
    private bool shouldBeRewarded = false;

    public UnityInterstitialByXR()
    {
        InitializeInterstitial();
    }

    private void InitializeInterstitial()
    {
        if (Monetization.isSupported)
        {
            // The second argument, false, turns test mode off, so live ads are requested.
            Monetization.Initialize(UNITY_GAME_ID, false);
        }
    }

    public bool IsLoaded()
    {
        if (Monetization.IsReady(InterstitialID))
        {
            XRHandler.LogFBEvent("Unity Interstitial Loaded");
            return true;
        }
        // When the placement is not ready yet, initialization is retried so that a later poll may
        // succeed.
        InitializeInterstitial();
        return false;
    }
    
    public void ShowInterstitial(Action onComplete)
    {
        XRHandler.LogFBEvent("Unity Interstitial Shown");

        ShowAdCallbacks options = new ShowAdCallbacks();
        options.finishCallback = HandleShowResult;
        ShowAdPlacementContent ad = Monetization.GetPlacementContent(InterstitialID) as ShowAdPlacementContent; 

        ad.Show(options); 
        onCompleteCallback = onComplete;
        
    }

    void HandleShowResult(ShowResult result)
    {
        // Finished and every other result lead to the same call, so the caller's action runs
        // whatever the result.
        if (result == ShowResult.Finished)
        {
            if (onCompleteCallback != null)
                onCompleteCallback();
        }
        else if (onCompleteCallback != null)
        {
            onCompleteCallback();
        }

    }

}
