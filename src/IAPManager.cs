/*
 * Wraps Unity IAP for the seven eridium consumables. InitializePurchasing registers the product
 * ids and starts store initialization, with one static IAPManager as the listener. The store later
 * calls OnInitialized, which stores the controller and extension provider in static fields.
 * BuyProductID and RestorePurchases read those fields, so they act only after that callback has
 * run. When a purchase succeeds, the store calls ProcessPurchase, which maps the product id to an
 * eridium amount, credits it, unlocks an achievement and logs an analytics event, while failures
 * are only written to the Unity log.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using System;

public class IAPManager : IStoreListener
{

    /// <summary>
    /// Assigned only in OnInitialized. Together with m_StoreExtensionProvider it decides
    /// IsInitialized, and it stays null until the store reports success.
    /// </summary>
    private static IStoreController m_StoreController;
    private static IExtensionProvider m_StoreExtensionProvider;
    /// <summary>
    /// The listener object Unity IAP calls back into; all the state it works with lives in the
    /// static fields, so the instance holds none of its own.
    /// </summary>
    private static IAPManager instance;
    public IAPManager()
    {
    }

    /// <summary>
    /// Returns at once when both store references are set. Otherwise it builds the catalogue and
    /// starts initialization, whose outcome arrives later through OnInitialized or
    /// OnInitializeFailed.
    /// </summary>
    public static void InitializePurchasing()
    {
        if (IsInitialized())
        {
            return;
        }

        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        // These ids are the ones ProcessPurchase recognises; an id added here without a matching
        // branch there is completed without any reward.
        builder.AddProduct("neweridium50", ProductType.Consumable);
        builder.AddProduct("neweridium100", ProductType.Consumable);
        builder.AddProduct("neweridium250", ProductType.Consumable);
        builder.AddProduct("neweridium500", ProductType.Consumable);
        builder.AddProduct("neweridium1000", ProductType.Consumable);
        builder.AddProduct("neweridium2500", ProductType.Consumable);
        builder.AddProduct("neweridium5000", ProductType.Consumable);

        instance = new IAPManager();
        UnityPurchasing.Initialize(instance, builder);
    }


    /// <summary>
    /// Both references are assigned together in OnInitialized, so either one being null means
    /// initialization has not finished or has failed.
    /// </summary>
    private static bool IsInitialized()
    {
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    /// <summary>
    /// Initialization completes through a later callback, so on a call that has just started it the
    /// check below still fails and no purchase begins. The product must be in the catalogue and
    /// marked available by the store, and the outcome of InitiatePurchase comes back through
    /// ProcessPurchase or OnPurchaseFailed.
    /// </summary>
    public static void BuyProductID(string productId)
    {
        InitializePurchasing();

        if (IsInitialized())
        {
            Product product = m_StoreController.products.WithID(productId);

            if (product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                m_StoreController.InitiatePurchase(product);
            }
            else
            {
                Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        }
        else
        {
            Debug.Log("BuyProductID FAIL. Not initialized.");
        }
    }

    public static void RestorePurchases()
    {
        if (!IsInitialized())
        {
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        // Only iOS and macOS players use the Apple restore flow. Restored transactions come back
        // through ProcessPurchase, and the callback value here is only logged.
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            Debug.Log("RestorePurchases started ...");

            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            apple.RestoreTransactions((result) =>
            {
                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
            });
        }
        else
        {
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        Debug.Log("OnInitialized: PASS");

        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;
    }

    /// <summary>
    /// A failure leaves both store references null, so a later BuyProductID call tries to
    /// initialize again.
    /// </summary>
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }

    /// <summary>
    /// Compares the id ordinally against each product and credits a fixed amount that grows faster
    /// than the number in the id: neweridium100 adds 110 and neweridium5000 adds 8000. Every branch
    /// unlocks the same achievement and logs the credited amount. Complete is returned for every
    /// id, unrecognised ones included, so the store treats each transaction as finished.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        // A consumable product has been purchased by this user.
        if (string.Equals(args.purchasedProduct.definition.id, "neweridium50", StringComparison.Ordinal))
        {
            PlayerData.AddEridium(50);
            GameServicesWrapper.UnlockAchievement(15);
            AnalyticsWrapper.LogEvent("eridiumBought", new System.Collections.Generic.Dictionary<string, object>() { { "eridiumCount", 50 } });
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
        }
        else if (string.Equals(args.purchasedProduct.definition.id, "neweridium100", StringComparison.Ordinal))
        {
            PlayerData.AddEridium(110);
            GameServicesWrapper.UnlockAchievement(15);
            AnalyticsWrapper.LogEvent("eridiumBought", new System.Collections.Generic.Dictionary<string, object>() { { "eridiumCount", 110 } });

            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
        }
        else if (string.Equals(args.purchasedProduct.definition.id, "neweridium250", StringComparison.Ordinal))
        {
            PlayerData.AddEridium(300);
            GameServicesWrapper.UnlockAchievement(15);
            AnalyticsWrapper.LogEvent("eridiumBought", new System.Collections.Generic.Dictionary<string, object>() { { "eridiumCount", 300 } });
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
        }
        else if (string.Equals(args.purchasedProduct.definition.id, "neweridium500", StringComparison.Ordinal))
        {
            PlayerData.AddEridium(650);
            GameServicesWrapper.UnlockAchievement(15);
            AnalyticsWrapper.LogEvent("eridiumBought", new System.Collections.Generic.Dictionary<string, object>() { { "eridiumCount", 650 } });
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
        }
        else if (string.Equals(args.purchasedProduct.definition.id, "neweridium1000", StringComparison.Ordinal))
        {
            PlayerData.AddEridium(1400);
            GameServicesWrapper.UnlockAchievement(15);
            AnalyticsWrapper.LogEvent("eridiumBought", new System.Collections.Generic.Dictionary<string, object>() { { "eridiumCount", 1400 } });
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
        }
        else if (string.Equals(args.purchasedProduct.definition.id, "neweridium2500", StringComparison.Ordinal))
        {
            PlayerData.AddEridium(3750);
            GameServicesWrapper.UnlockAchievement(15);
            AnalyticsWrapper.LogEvent("eridiumBought", new System.Collections.Generic.Dictionary<string, object>() { { "eridiumCount", 3750 } });
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
        }
        else if (string.Equals(args.purchasedProduct.definition.id, "neweridium5000", StringComparison.Ordinal))
        {
            PlayerData.AddEridium(8000);
            GameServicesWrapper.UnlockAchievement(15);
            AnalyticsWrapper.LogEvent("eridiumBought", new System.Collections.Generic.Dictionary<string, object>() { { "eridiumCount", 8000 } });
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
        }
        else
        {
            Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
        }

        return PurchaseProcessingResult.Complete;
    }

    /// <summary>
    /// Logs the store-specific id rather than the catalogue id, together with the reason; no game
    /// state changes.
    /// </summary>
    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // A product purchase attempt did not succeed. Check failureReason for more detail.
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
    }
}
