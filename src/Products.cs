using Core.Utils;

// An interface class that manages product logic.
public class Products
{
  public virtual bool HasPurchasedNoAds()
  {
    return false;
  }

  /// <summary>
  /// Null means no no-ads product, so ProductManager reports it as not purchased.
  /// </summary>
  public virtual string GetNoAdsProduct()
  {
    return null;
  }

  public virtual string GetSubscriptionProductID()
  {
    return null;
  }
}
