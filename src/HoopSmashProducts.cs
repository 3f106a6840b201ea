/*
 * Gives the store the no-ads and subscription product IDs, read from the current game settings on
 * every call rather than kept, so each call returns whatever the settings hold at that moment.
 */
using UnityEngine;

public class HoopSmashProducts : Products
{
    #region - PUBLIC METHODS -

    public override string GetNoAdsProduct()
    {
        HoopSmashServerObject.HoopSmashGameSettings gameSettings = HoopSmashGameSettingsManager.Instance.GetGameSettings();
        return gameSettings.noAdsClientID;
    }

    public override string GetSubscriptionProductID()
    {
        HoopSmashServerObject.HoopSmashGameSettings gameSettings = HoopSmashGameSettingsManager.Instance.GetGameSettings();
        return gameSettings.subscriptionSettings.productID;
    }
    #endregion
}
