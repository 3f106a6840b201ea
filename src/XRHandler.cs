using System;
using System.Collections.Generic;
using Core.Utils;
using UnityEngine;

/// <summary>
/// Unity Ads interstitials and rewarded videos, Facebook app events and the in-app review prompt.
/// The counters are kept by the callers, which decide when to show.
/// </summary>
public static class XRHandler
{
    private static UnityInterstitialByXR s_interstitial;
    private static UnityRewardedByXR s_rewarded;

    public static int InterstitialCounter { get; set; }

    public static int RateCounter { get; set; }

    public static void LogFBEvent(string eventName)
    {
        Facebook.Unity.FB.LogAppEvent(eventName);
    }

    /// <summary>
    /// With no interstitial loaded the callback runs at once, so the caller always resumes.
    /// </summary>
    public static void ShowInterstitial(Action onComplete)
    {
        if (GetInterstitial().IsLoaded())
        {
            GetInterstitial().ShowInterstitial(onComplete);
        }
        else if (onComplete != null)
        {
            onComplete();
        }
    }

    public static bool IsRewardedVideoAvailable()
    {
        return GetRewarded().IsLoaded();
    }

    /// <summary>
    /// The callback gets true only for a video watched to the end.
    /// </summary>
    public static void ShowRewardedVideo(Action<bool> onComplete)
    {
        GetRewarded().ShowRewarded(onComplete);
    }

    /// <summary>
    /// Asks the store for the in-app review; once it has been shown, "HasRated" is set so the
    /// callers stop offering it.
    /// </summary>
    public static void TryToShowAppRater()
    {
        MonoSingleton<RateAppManager>.Instance.StartCoroutine(NativeReviewRequest.RequestReview(null, HandleReviewShown));
    }

    private static void HandleReviewShown()
    {
        PlayerPrefs.SetInt("HasRated", 1);
    }

    private static UnityInterstitialByXR GetInterstitial()
    {
        if (s_interstitial == null)
        {
            s_interstitial = new UnityInterstitialByXR();
        }

        return s_interstitial;
    }

    private static UnityRewardedByXR GetRewarded()
    {
        if (s_rewarded == null)
        {
            s_rewarded = new UnityRewardedByXR(new List<string>());
        }

        return s_rewarded;
    }
}
