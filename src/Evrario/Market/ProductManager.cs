/*
 * Keeps the client's product catalogue and runs purchases, paid either through the app store or
 * with in-game currency. Product lists arrive through the ProductServer delegate callbacks, which
 * rebuild the catalogue, ask the store which codes it knows and rebuild the category map. A store
 * purchase saves its receipt to PlayerPrefs as a pending restore and grants the items locally.
 * TryToRestoreSavedRestores then sends one pending entry at a time to PurchaseServer, and
 * PurchaseSuccess or PurchaseFail removes it and sends the next. m_purchaseInProgress acts as the
 * shared lock: while it is set, new purchases are ignored and no further restore is sent.
 */
using System;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using Core.Utils;
using UnityEngine;
using Evrario.Market;
using LanneVik;
using Core.Events;
using FenvaDex;

namespace Evrario.Market
{
  /// <summary>
  /// Implements both server delegate interfaces, so every server reply comes back as a call to one
  /// of the public success or fail methods below.
  /// </summary>
  public class ProductManager : MonoSingleton<Evrario.Market.ProductManager>, FenvaDex.ProductServer.IDelegate, FenvaDex.PurchaseServer.IDelegate
  {
    /// <summary>
    /// Passed to m_finishedCallback; a NONE result never reaches the callback, because
    /// FinishedPurchaseRoutine skips it.
    /// </summary>
    public enum PurchaseResult
    {
      NONE,
      SUCCESS,
      SUCCESS_APP_STORE,
      CANNOT_AFFORD,
      ERROR,
    }

    /// <summary>
    /// One pending store purchase, serialised with JsonUtility into PlayerPrefs;
    /// HandleAppStorePurchased fills only productDefID, receipt and subscription, and the other
    /// fields keep their defaults.
    /// </summary>
    [Serializable]
    public class ProductData
    {
      public string productDefID;
      public string receipt;
      public bool restore;
      public string localisedPrice;
      public string currencyCode;
      public bool subscription;
      public string transactionID;
    }

    /// <summary>
    /// JsonUtility cannot serialise a bare list at the top level, so the pending list is wrapped in
    /// this object.
    /// </summary>
    [Serializable]
    public class RestoreProductsData
    {
      public List<ProductData> products = new List<ProductData>();
    }

    const int PRODUCTS_REQUEST_CACHE_TIME = 60 * 9 * 1000; // 9 minutes...

    /// <summary>
    /// Source of the no-ads and subscription IDs; until RegisterProducts replaces it, the base
    /// Products returns null for both.
    /// </summary>
    Products m_products;
		[SerializeField]
    List<Product> m_evrarioProducts = new List<Product>();
    /// <summary>
    /// Subset of the catalogue whose codes the app store confirmed; only these can start a store
    /// purchase.
    /// </summary>
    List<Product> m_storeVerifiedProducts = new List<Product> ();
    /// <summary>
    /// Keyed by category objectID, which is what each product's category field holds when looked up
    /// in GetAllShopProducts.
    /// </summary>
    Dictionary<string, ProductCategory> m_productCategories = new Dictionary<string, ProductCategory>();

		/// <summary>
		/// Only one observer is held: each buy call overwrites it before checking the lock, even
		/// when that purchase is then ignored.
		/// </summary>
		Action<Product, PurchaseResult> m_finishedCallback = null;

    ProductServer m_productServer;
    PurchaseServer m_purchaseServer;

    bool m_evrarioProductsReady = false;
    /// <summary>
    /// Set from the moment a purchase or restore request starts until its result arrives; the buy
    /// methods and TryToRestoreSavedRestores do nothing while it is set.
    /// </summary>
    Product m_purchaseInProgress = null;
    /// <summary>
    /// Null until something is saved or loaded; every change is written back to PlayerPrefs under
    /// RESTORE_PREFS_KEY.
    /// </summary>
    RestoreProductsData m_productsToRestore = null;
    const string RESTORE_PREFS_KEY = "products_restore";

    /// <summary>
    /// Pending restores are loaded before the first product request, so that the fetch which
    /// follows can grant and resend them.
    /// </summary>
    protected override void Init ()
    {
      if( PlayerPrefs.HasKey( RESTORE_PREFS_KEY ) )
      {
        string jsonString = PlayerPrefs.GetString( RESTORE_PREFS_KEY, string.Empty );
        m_productsToRestore = JsonUtility.FromJson<RestoreProductsData>( jsonString );
      }

      m_productServer = new ProductServer( this );
      m_purchaseServer = new PurchaseServer( this );

      m_products = new Products();

      MonoSingleton<InventoryItemManager>.Instance.Touch();

      GetServerProducts( 0 );

      Evrario.Utils.EvrarioEvents.NewPlayer += HandleNewPlayer;
      Evrario.Utils.EvrarioEvents.PlayerSwappedAccount += HandleSwappedAccount;
      InventoryEvents.InventoryFetched += HandleInventoryFetched;
    }

    /// <summary>
    /// True once a fetch has returned at least one non-null product.
    /// </summary>
    public bool HasProducts()
    {
      return m_evrarioProducts.Count > 0;
    }

    /// <summary>
    /// RestorePurchases only stores the callback, here null, while no purchase is running; the
    /// saved flag is left for other code to read.
    /// </summary>
    public void RestorePurchasesOnInitialised()
    {
      RestorePurchases( null );

      //tag for auto upgrade
      SaveDataManager.SetBool("upgrade_restore_required", true);
    }

    /// <summary>
    /// A new player both re-fetches products and tries to send any receipts saved while nobody was
    /// signed in.
    /// </summary>
    void HandleNewPlayer( LanneVik.Player player )
    {
      GetServerProducts( 0 );
      TryToRestoreSavedRestores();
    }

    /// <summary>
    /// Only the product list is refreshed; pending restores wait for the next fetch or purchase
    /// result.
    /// </summary>
    void HandleSwappedAccount( LanneVik.Player player )
    {
      GetServerProducts( 0 );
    }

    void HandleInventoryFetched( bool fromCache )
    {
    }

    void GetServerProducts( int time )
    {
      m_productServer.GetProducts( time );
    }

    /// <summary>
    /// Rebuilds the catalogue from a server response. Products that need a receipt are split by
    /// type (subscription first, then consumable, else restorable) only to build the list of codes
    /// sent to the store; every non-null hit joins the catalogue whatever its type.
    /// </summary>
    void TryFetchProducts( ResponseObjectHandler objHandler )
    {
      m_evrarioProducts.Clear();

      List<string> restorableProductCodes = new List<string>();
      List<string> consumableProductCodes = new List<string>();
      List<string> subscriptionProductCodes = new List<string>();
      int numProducts = objHandler.GetNumHits();
      for( int i = 0; i < numProducts; ++i )
      {
        Product evrarioProduct = objHandler.GetHitFromIndex<Product>( i );
        if( evrarioProduct != null )
        {
          evrarioProduct.Print( "Evrario product: " + evrarioProduct.code + " ", EvrarioDebug.Flags.PRODUCTS );
          if( evrarioProduct.requiresStoreReceipt )
          {
            if( evrarioProduct.productType == "subscription" )
            {
              subscriptionProductCodes.Add( evrarioProduct.code );
            }
            else if( evrarioProduct.consumable )
            {
              consumableProductCodes.Add( evrarioProduct.code );
            }
            else
            {
              restorableProductCodes.Add( evrarioProduct.code );
            }
          }

          m_evrarioProducts.Add( evrarioProduct );
        }
      }

      // Example: server returns A (store, consumable) and B (currency-priced); the store is asked
      // for [A], and if it answers [A], A becomes store verified while B stays buyable only
      // through BuySoftCurrencyProductInternal.
      List<string> storeProductCodes = new List<string>( restorableProductCodes.Concat( consumableProductCodes ).Concat( subscriptionProductCodes ) );
      List<string> storeCodes = AppStore.Billing.FetchProducts( storeProductCodes );
      m_storeVerifiedProducts = m_evrarioProducts.FindAll( ( Product item ) => storeCodes.Contains( item.code ) );

      // Reapplies the items of every pending restore on each fetch, so purchases the backend has
      // not confirmed yet still show in the local inventory.
      AddAllRestoreDataToClientInventory();

      // Receipts are sent only for a signed-in player; otherwise they stay saved until
      // HandleNewPlayer.
      if( MonoSingleton<PlayerHandler>.Instance.HasAuthPlayer() )
      {
        TryToRestoreSavedRestores();
      }
    }

    public void RegisterProducts( Products products )
    {
      m_products = products;
    }

    public string GetSubscriptionProductID()
    {
      return m_products.GetSubscriptionProductID();
    }

    /// <summary>
    /// False when m_products gives no ID or no catalogue product has that clientID.
    /// </summary>
    public bool HasPurchasedNoAds()
    {
      bool hasPurchased = false;
      string clientID = m_products.GetNoAdsProduct();
      if( !string.IsNullOrEmpty( clientID ) )
      {
        Product noAdsProduct = GetProductWithClientID( clientID );
        if( noAdsProduct != null )
        {
          hasPurchased = MonoSingleton<InventoryItemManager>.Instance.HasPurchasedProduct( noAdsProduct );
        }
      }

      return hasPurchased;
    }

    /// <summary>
    /// Scans the catalogue and stops at the first subscription-type product the inventory marks as
    /// bought.
    /// </summary>
    public bool HasPurchasedSubscription()
    {
      bool hasPurchased = false;
      foreach( Product evrarioProduct in m_evrarioProducts )
      {
        if( evrarioProduct.productType == "subscription" )
        {
          hasPurchased = HasPurchasedProduct( evrarioProduct.clientID );
          if( hasPurchased )
          {
            break;
          }
        }
      }

      return hasPurchased;
    }

    /// <summary>
    /// An unknown clientID gives a null product, which is passed on to InventoryItemManager as it
    /// is.
    /// </summary>
    public bool HasPurchasedProduct( string clientID )
    {
      Product product = MonoSingleton<ProductManager>.Instance.GetProductWithClientID( clientID );
      return MonoSingleton<InventoryItemManager>.Instance.HasPurchasedProduct( product );
    }

    public Product GetNoAdsProduct()
    {
      Product product = null;
      string clientID = m_products.GetNoAdsProduct();
      if( !string.IsNullOrEmpty( clientID ) )
      {
        product = GetProductWithClientID( clientID );
      }

      return product;
    }

    /// <summary>
    /// With no no-ads product the callback is called directly with a null product and ERROR, so it
    /// must not be null here.
    /// </summary>
    public void BuyNoAds( Action<Product, PurchaseResult> finishedCallback )
    {
      Product noAdsProduct = GetNoAdsProduct();
      if( noAdsProduct != null )
      {
        BuyProduct( noAdsProduct, finishedCallback );
      }
      else
      {
        finishedCallback( noAdsProduct, PurchaseResult.ERROR );
      }
    }

    /// <summary>
    /// Keeps products flagged showInShop; with includeInactive false, only the active ones among
    /// them are kept.
    /// </summary>
    public List<Product> GetAllShopProducts( bool includeInactive = true )
    {
      List<Product> shopProducts = new List<Product>();
      foreach( Product evrarioProduct in m_evrarioProducts )
      {
        if( evrarioProduct.showInShop )
        {
          if( includeInactive )
          {
            shopProducts.Add( evrarioProduct );
          }
          else if( evrarioProduct.active )
          {
            shopProducts.Add( evrarioProduct );
          }
        }
      }

      return shopProducts;
    }

    public List<Product> GetAllShopProducts( string category, bool includeInactive = true )
    {
      List<Product> shopProducts = new List<Product>();
      foreach( Product evrarioProduct in m_evrarioProducts )
      {
        // The indexer throws KeyNotFoundException if a shop product's category was not among the
        // fetched categories.
        if( evrarioProduct.showInShop && m_productCategories[evrarioProduct.category].code == category )
        {
          if( includeInactive )
          {
            shopProducts.Add( evrarioProduct );
          }
          else if( evrarioProduct.active )
          {
            shopProducts.Add( evrarioProduct );
          }
        }
      }

      return shopProducts;
    }

    /// <summary>
    /// Matches on clientID, which is separate from the code used by the store and the restore list;
    /// the first match wins.
    /// </summary>
    public Product GetProductWithClientID( string clientID )
    {
      foreach( Product evrarioProduct in m_evrarioProducts )
      {
        if( evrarioProduct.clientID == clientID )
        {
          return evrarioProduct;
        }
      }

      return null;
    }

    /// <summary>
    /// Lookup by store code; GetProductFromProductCode and GetProduct both return what this
    /// returns.
    /// </summary>
    Product GetEvrarioProduct( string productCode )
    {
      Product product = null;
      if( m_evrarioProducts != null )
      {
        product = m_evrarioProducts.Find( ( Product item ) => item.code == productCode );
      }

      return product;
    }

    public Product GetProductFromProductCode( string productCode )
    {
      return GetEvrarioProduct( productCode );
    }

    public Product GetStoreVerifiedProduct( string productCode )
    {
      Product product = null;
      if( m_storeVerifiedProducts != null )
      {
        product = m_storeVerifiedProducts.Find( ( Product item ) => item.code == productCode );
      }

      return product;
    }

    /// <summary>
    /// A product the store did not confirm starts nothing, leaves the lock clear and reports no
    /// result.
    /// </summary>
    void BuyIAPProductInternal( Product product )
    {
      Product verifiedProduct = GetStoreVerifiedProduct( product.code );
      if( verifiedProduct != null )
      {
        m_purchaseInProgress = product;
        // On success the store hands the receipt to HandleAppStorePurchased; on failure it calls
        // OnAppStorePurchasedFailed.
        AppStore.Billing.Purchase( product.code, HandleAppStorePurchased, OnAppStorePurchasedFailed );
      }
    }

    /// <summary>
    /// A paid receipt is saved as a restore, its items given until the backend answers, and sent.
    /// </summary>
    void HandleAppStorePurchased( string receipt )
    {
      Product product = m_purchaseInProgress;
      ProductData data = new ProductData();
      data.productDefID = product.code;
      data.receipt = receipt;
      data.subscription = product.productType == "subscription";

      // Created on demand when nothing was saved before.
      m_productsToRestore = m_productsToRestore ?? new RestoreProductsData();
      m_productsToRestore.products.Add( data );
      // Written to PlayerPrefs before the items are granted, so a quit before the backend answers
      // leaves the receipt for Init to load next launch.
      PlayerPrefs.SetString( RESTORE_PREFS_KEY, JsonUtility.ToJson( m_productsToRestore ) );
      // Items are given at once; a 403 or 424 answer in PurchaseFail takes them back.
      MonoSingleton<InventoryItemManager>.Instance.AddProductSideEffectsToPlayerInventory( product );

      // Cleared first because TryToRestoreSavedRestores sends only when nothing is in progress; it
      // then locks on the first sendable pending entry, which need not be this one.
      m_purchaseInProgress = null;
      TryToRestoreSavedRestores();
    }

    /// <summary>
    /// Settles the purchase locally in one call: items are added, the cost is debited as a negative
    /// amount (cost 50 gives DoBankTransaction(currency, -50, "none")), and SUCCESS is reported
    /// before returning.
    /// </summary>
    void BuySoftCurrencyProductInternal( Product product )
    {
      if( MonoSingleton<BankManager>.Instance.CanAffordProduct( product ) )
      {
        m_purchaseInProgress = product;
        MonoSingleton<InventoryItemManager>.Instance.PurchaseInventoryItemsFromProduct( m_purchaseInProgress );
        MonoSingleton<MutationHistoryManager>.Instance.DoBankTransaction( product.GetCostCurrency(), -product.GetCost(), "none" );
        SendSoftCurrencyPurchaseEvent( m_purchaseInProgress.objectID, product.GetCostCurrency(), product.GetCost() );

        // The lock is set and cleared inside this same call, so it never stays held for a currency
        // purchase.
        FinishedPurchaseRoutine( PurchaseResult.SUCCESS );
      }
      else
      {
        // The lock was never set here, so only the callback is informed.
        FinishedPurchaseRoutine( PurchaseResult.CANNOT_AFFORD );
      }
    }

    /// <summary>
    /// Routes by requiresStoreReceipt; a null product or a purchase already running gives no
    /// callback at all.
    /// </summary>
    public void BuyProduct( Product product, Action<Product, PurchaseResult> finishedCallback )
    {
      if( product != null )
      {
        m_finishedCallback = finishedCallback;

        // Check if we're already purchasing something.
        if( m_purchaseInProgress == null )
        {
          if( product.requiresStoreReceipt )
          {
            BuyIAPProductInternal( product );
          }
          else
          {
            BuySoftCurrencyProductInternal( product );
          }
        }
      }
    }

    /// <summary>
    /// Same as BuyProduct but accepts only products that need a store receipt; others are ignored
    /// without a callback.
    /// </summary>
    public void BuyIAPProduct( Product product, Action<Product, PurchaseResult> finishedCallback )
    {
      if( product != null && product.requiresStoreReceipt )
      {
        m_finishedCallback = finishedCallback;

        // Check if we're already purchasing something.
        if( m_purchaseInProgress == null )
        {
          BuyIAPProductInternal( product );
        }
      }
    }

    /// <summary>
    /// Skips the requiresStoreReceipt check, so any non-null product is charged in currency.
    /// </summary>
    public void BuySoftCurrencyProduct( Product product, Action<Product, PurchaseResult> finishedCallback )
    {
      if( product != null )
      {
        m_finishedCallback = finishedCallback;

        // Check if we're already purchasing something.
        if( m_purchaseInProgress == null )
        {
          BuySoftCurrencyProductInternal( product );
        }
      }
    }

    void SendSoftCurrencyPurchaseEvent( string productID, string currencyType, int ammount )
    {
    }

    /// <summary>
    /// An unknown code yields null, which BuyProduct ignores.
    /// </summary>
    public void BuyProduct( string productID, Action<Product, PurchaseResult> finishedCallback )
    {
      Product product = GetEvrarioProduct( productID );
      BuyProduct( product, finishedCallback );
    }

    public Product GetProduct( string productID )
    {
      return GetEvrarioProduct( productID );
    }

		/// <summary>
		/// Only stores the callback, and only while no purchase is running.
		/// </summary>
		public void RestorePurchases( Action<Product, PurchaseResult> finishedCallback )
    {
      if( m_purchaseInProgress == null )
      {
        m_finishedCallback = finishedCallback;
      }
    }

    /// <summary>
    /// Always releases the lock; the callback fires at most once, because it is cleared after use,
    /// and never for NONE.
    /// </summary>
    void FinishedPurchaseRoutine( PurchaseResult result = PurchaseResult.NONE )
    {
      // Store a reference to what we were purchasing before we cancel our purchase routinge.
      Product productPurchased = m_purchaseInProgress;
      m_purchaseInProgress = null;

      if( result != PurchaseResult.NONE )
      {
        // If something went wrong and we're done now, let our observer know.
        // Otherwise, let the app store success take care of this.
        if( m_finishedCallback != null )
        {
          m_finishedCallback( productPurchased, result );
          m_finishedCallback = null;
        }
      }
    }

    /// <summary>
    /// Each hit is read as a Purchase first; a hit that is not one is read as the
    /// SubscriptionRecord at index 0, and each of its subscriptions clears a pending entry.
    /// </summary>
    public void PurchaseSuccess( ResponseObjectHandler objHandler )
    {
      int numHits = objHandler.GetNumHits();
      for( int i = 0; i < numHits; ++i )
      {
        // It would either be a purchase...
        Purchase purchase = objHandler.GetHitFromIndex<Purchase>( i );
        if( purchase != null )
        {
          // Removes only the first pending entry with this code, so two saved buys of one
          // consumable need two successes.
          RemoveProductDataFromRestore( purchase.productCode );
        }
        else
        {
          // Or a subscription.
          SubscriptionRecord subscriptionRecord = objHandler.GetHitFromIndex<SubscriptionRecord>( 0 );
          if( subscriptionRecord != null )
          {
            foreach( SubscriptionRecord.Subscription subscription in subscriptionRecord.subscriptions )
            {
              RemoveProductDataFromRestore( subscription.productCode );
            }
          }
        }
      }

      // NONE releases the lock without calling the callback.
      FinishedPurchaseRoutine();

      MarketEvents.SendProductsFetchedEvent();

      // The server cache is written out before the next pending receipt is sent.
      MonoSingleton<Server>.Instance.WriteOutCache();

      TryToRestoreSavedRestores();
    }

    /// <summary>
    /// Codes 403 and 424 mean the backend rejected the receipt: the pending entry is dropped, the
    /// items given early are taken back, ERROR is reported and the next entry is sent. Any other
    /// code only releases the lock and keeps the entry saved, so it is sent again later.
    /// </summary>
    public void PurchaseFail( Hashtable errorTable )
    {
      if( errorTable.ContainsKey( "code" ) )
      {
        int errorCode = (int) errorTable["code"];
        if( errorCode == 403 || errorCode == 424 )
        {
          // Either the purchase has been cheated or the product is out of stock.
          RemoveProductDataFromRestore( m_purchaseInProgress.code );
          MonoSingleton<InventoryItemManager>.Instance.RemoveProductSideEffectsFromPlayerInventory( m_purchaseInProgress );
          FinishedPurchaseRoutine( PurchaseResult.ERROR );
          MarketEvents.SendProductsFetchedEvent();
          TryToRestoreSavedRestores();
        }
        else
        {
          FinishedPurchaseRoutine( PurchaseResult.NONE );
        }
      }

      MarketEvents.SendProductsFetchedEvent();
    }

    /// <summary>
    /// Live and cached responses are handled the same way, so each one rebuilds both catalogue and
    /// categories.
    /// </summary>
    public void GetProductsSuccess( ResponseObjectHandler objHandler )
    {
      TryFetchProducts( objHandler );
      GetCategories( objHandler );
    }

    /// <summary>
    /// Rebuilt from scratch each time; Dictionary.Add throws ArgumentException if two categories
    /// share an objectID.
    /// </summary>
    void GetCategories( ResponseObjectHandler objHandler )
    {
      List<ProductCategory> productCats = objHandler.GetHelperObjects<ProductCategory>();
      m_productCategories.Clear();
      for( int cIndex=0; cIndex<productCats.Count; ++cIndex )
      {
        ProductCategory category = productCats[cIndex];
        if( category != null )
        {
          m_productCategories.Add( category.objectID, category );
        }
      }
    }

    public void GetProductsCacheSuccess( ResponseObjectHandler objHandler )
    {
      TryFetchProducts( objHandler );
      GetCategories( objHandler );
    }

    public void GetProductsFail()
    {
    }

    /// <summary>
    /// Sends the first pending entry whose product is in the catalogue and locks until the reply;
    /// entries for unknown codes are skipped but kept saved.
    /// </summary>
    void TryToRestoreSavedRestores()
    {
      if( m_purchaseInProgress == null   // No purchases in our app active.
          && m_productsToRestore != null // We have a storage object for restoring,
          && m_productsToRestore.products != null
          && m_productsToRestore.products.Count > 0 )  // And we have entries.
      {
        for( int i = 0; i < m_productsToRestore.products.Count; ++i )  // Let us do a naughty blocking search and just get the first.
        {
          ProductData data = m_productsToRestore.products[i];
          if( data != null )
          {
            Product productDef = m_evrarioProducts.Find( ( Product item ) => ( item.code == data.productDefID ) );
            if( productDef != null )
            {
              // Keep it as what we are trying to purchase...
              m_purchaseInProgress = productDef;

              if( data.subscription )
              {
                // Subscriptions go with the saved transaction ID; other products with the restore
                // flag, price and currency code.
                m_purchaseServer.PurchaseAppStoreSubscription( data.productDefID, data.transactionID, data.receipt );
              }
              else
              {
                m_purchaseServer.PurchaseAppStoreProduct( data.productDefID, data.receipt, data.restore, data.localisedPrice, data.currencyCode );
              }
              break;
            }
          }
        }
      }
    }

    /// <summary>
    /// After a removal the key is deleted when the list is empty, otherwise the shorter list is
    /// written back.
    /// </summary>
    void RemoveProductDataFromRestore( string code )
    {
      bool changed = false;
      if( m_productsToRestore != null && m_productsToRestore.products != null && m_productsToRestore.products.Count > 0 )
      {
        for( int i = 0; i < m_productsToRestore.products.Count; ++i )
        {
          ProductData data = m_productsToRestore.products[i];
          if( data.productDefID == code )
          {
            changed = true;
            m_productsToRestore.products.Remove( data );
            break;
          }
        }
      }

      if( changed )
      {
        if( m_productsToRestore != null && m_productsToRestore.products != null && m_productsToRestore.products.Count == 0 )
        {
          // Remove from cache entirely...
          PlayerPrefs.DeleteKey( RESTORE_PREFS_KEY );
        }
        else if( m_productsToRestore != null && m_productsToRestore.products != null )
        {
          // Otherwise write it out.
          string jsonString = JsonUtility.ToJson( m_productsToRestore );
          PlayerPrefs.SetString( RESTORE_PREFS_KEY, jsonString );
        }
      }
    }

    /// <summary>
    /// Only entries whose code matches a catalogue product grant anything; the rest wait for a
    /// later fetch.
    /// </summary>
    void AddAllRestoreDataToClientInventory()
    {
      if( m_productsToRestore != null && m_productsToRestore.products != null && m_productsToRestore.products.Count > 0 )  // And we have entries.
      {
        for( int i = 0; i < m_productsToRestore.products.Count; ++i )
        {
          ProductData data = m_productsToRestore.products[i];
          Product productDef = m_evrarioProducts.Find( ( Product item ) => ( item.code == data.productDefID ) );
          if( productDef != null )
          {
            MonoSingleton<InventoryItemManager>.Instance.AddProductSideEffectsToPlayerInventory( productDef );
          }
        }
      }
    }

    /// <summary>
    /// A store-side failure saves nothing, reports ERROR and frees the lock.
    /// </summary>
    public void OnAppStorePurchasedFailed()
    {
      FinishedPurchaseRoutine( PurchaseResult.ERROR );
    }
  }
}
