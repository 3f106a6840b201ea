/*
 * Shows the cross-promotion popup once the configured boot location can show an ad, waiting a
 * bounded time for it on a coroutine. The locations are static and are set by
 * ConfigureCrossPromotionAds before TryShowBootPromotionInterstitial runs. The coroutine picks and
 * counts the next ad, fills the popup and reports the impression. The popup's buttons either open
 * the ad's link and close, or just close.
 */
using System.Collections;
using Core.Ads;
using Core.Utils;
using Evrario;
using LanneVik;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The full-screen cross-promotion ad, shown at an interstitial location or once at boot.
/// </summary>
public class CrossPromotionInterstitialPopup : PopupBase
{
    public const string PREFAB_NAME = "Prefabs/CrossPromotion/CrossPromotionInterstitialPopup";

    private static string s_interstitialLocation;
    private static string s_bootLocation;

    [SerializeField]
    private Text m_name;

    private CrossPromotionAd m_ad;

    public static void ConfigureCrossPromotionAds(string interstitialLocation, string bootLocation)
    {
        s_interstitialLocation = interstitialLocation;
        s_bootLocation = bootLocation;
    }

    public static void TryShowBootPromotionInterstitial()
    {
        CrossPromotionManager manager = MonoSingleton<CrossPromotionManager>.Instance;
        // The coroutine runs on the manager rather than on a popup, because no popup exists until
        // an ad can be shown.
        manager.StartCoroutine(ShowWhenReady(manager, s_bootLocation));
    }

    /// <summary>
    /// Waits up to CrossPromotionManager.MaxWaitTime seconds for the location to be able to show.
    /// </summary>
    private static IEnumerator ShowWhenReady(CrossPromotionManager manager, string location)
    {
        float endTime = Time.time + CrossPromotionManager.MaxWaitTime;
        while (!manager.CanShowCrossPromotionAtLocation(location) && Time.time < endTime)
        {
            yield return null;
        }

        // This is checked again because the loop also ends on timeout, and in that case nothing is
        // shown.
        if (manager.CanShowCrossPromotionAtLocation(location))
        {
            CrossPromotionInterstitialPopup popup = ShowPopup<CrossPromotionInterstitialPopup>(PREFAB_NAME);
            // ShowNextAd counts the ad as shown, so each call moves the rotation on.
            popup.m_ad = manager.GetLocationSettings(location).ShowNextAd();
            popup.m_name.text = popup.m_ad.name;
            AdEvents.SendCrossPromotionAdShown();
        }
    }

    public void OnAdPressed()
    {
        Application.OpenURL(m_ad.actionUrl);
        Close();
    }

    public void OnClosePressed()
    {
        Close();
    }
}
