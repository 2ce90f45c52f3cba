/*
 * Wraps Unity IAP in one persistent MonoBehaviour that acts as the store listener. init creates
 * the IAP Controller object once and keeps it across scenes. Its Start registers every product
 * from IAPProductList with the purchasing module and sets the static instance. OnInitialized fills
 * in the static store controller and extension provider, and purchases are allowed only once both
 * are set. buy checks readiness and the registered list before starting the store purchase;
 * ProcessPurchase and OnPurchaseFailed later match the store's product id back to the IAPProduct
 * and run its success or failure callback.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;


public class IAP : MonoBehaviour, IStoreListener
{
    private static IStoreController m_StoreController;          // The Unity Purchasing system.
    private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.
    public static IAP instance;
    public static void init()
    {

        // Only one IAP component is created; a later call finds the existing one.
        if (FindObjectOfType<IAP>() == null)
        {
            var gameobject = new GameObject("IAP Controller").AddComponent<IAP>();
            DontDestroyOnLoad(gameobject.gameObject);
        }
    }

    void Start()
    {
        // Initialization is skipped when a controller is already held in the static field.
        // instance is set either way, so buy can succeed only after Start has run.
        if (m_StoreController == null) { InitializePurchasing(); }
        instance = this;
    }

    public static bool buy(IAPProduct product, Action<bool> IsProcess)
    {
        // Each refusal calls IsProcess(false) before returning, so callers get their callback
        // either way.
        if (product == null || instance == null || !instance.IsInitialized())
        {
            Debug.Log("Product not initialized");
            IsProcess(false);
            return false;
        }

        // The id is matched exactly (ordinal) here, while GetProductByName ignores case.
        var prod = IAPProductList.products.Where(item => string.Equals(product.productID, item.productID, StringComparison.Ordinal)).FirstOrDefault();

        if (prod == null)
        {
            IsProcess(false);
            Debug.Log("Not found product");
            Debug.Log("Not found product");

            return false;
        }

        // IsProcess(true) only means the request is being sent; the purchase result arrives later
        // through ProcessPurchase or OnPurchaseFailed.
        IsProcess(true);
        Debug.Log("Request buy product");
        instance.BuyProductID(product.productID);

        return true;

    }
    public void InitializePurchasing()
    {
        if (IsInitialized())
        {
            return;
        }
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        // Each product is registered with its ID, type and optional per-store IDs; subIDs is null
        // when the product has no override IDs.
        foreach (var product in IAPProductList.products)
            builder.AddProduct(product.productID, product.type, product.subIDs);
        // Initialization is asynchronous; the result arrives through OnInitialized or
        // OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);
    }

    private bool IsInitialized()
    {
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    public string GetPrice(string productId)
    {
        if (m_StoreController == null)
        {
            return "Not initialized";
        }

        // Returns five newline-separated fields from the store metadata: description, currency
        // code, numeric price, formatted price and title.
        var metadata = m_StoreController.products.WithID(productId);
        return metadata.metadata.localizedDescription + "\n"
                                    + metadata.metadata.isoCurrencyCode + "\n"
                                    + metadata.metadata.localizedPrice + "\n"
                                    + metadata.metadata.localizedPriceString + "\n"
                                    + metadata.metadata.localizedTitle;
    }

    public void BuyProductID(string productId)
    {
        // If Purchasing has been initialized ...
        if (IsInitialized())
        {
            Debug.Log("Buy product: " + productId);

            var product = m_StoreController.products.WithID(productId);

            // An unknown or unavailable product is only logged here, and no IAPProduct callback
            // runs.
            if (product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                m_StoreController.InitiatePurchase(product);
            }
            else
            {
                // ... report the product look-up failure situation  
                Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        }
        // Otherwise ...
        else
        {
            // ... report the fact Purchasing has not succeeded initializing yet. Consider waiting longer or retrying initiailization.
            Debug.Log("BuyProductID FAIL. Not initialized.");
        }
    }

    public void RestorePurchases()
    {
        // If Purchasing has not yet been set up ...
        if (!IsInitialized())
        {
            // ... report the situation and stop restoring. Consider either waiting longer, or retrying initialization.
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        // If we are running on an Apple device ... 
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            Debug.Log("RestorePurchases started ...");
        }
        // Otherwise ...
        else
        {
            // We are not running on an Apple device. No work is necessary to restore purchases.
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }


    // 
    //  --- IStoreListener ---
    //

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Purchasing has succeeded initializing. Collect our IAPController references.
        Debug.Log("OnInitialized: PASS - controller=" + (controller != null) + " - extensions=" + (extensions != null));
        // Storing both references makes IsInitialized true and enables buy.
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;
    }


    /// <summary>
    /// A failure leaves both references null, so every later buy reports false.
    /// </summary>
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Purchasing set-up has not succeeded. 
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);

    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        Debug.Log("ProcessPurchase");

        // The store definition id is matched exactly; an unrecognized id is logged, and the
        // purchase is still marked complete.
        IAPProduct prod = IAPProductList.products.Where(item => string.Equals(args.purchasedProduct.definition.id, item.productID, StringComparison.Ordinal)).FirstOrDefault();

        if (prod != null)
        {
            Debug.Log("ProcessPurchase - ok");
            prod.PurchaseSuccess();
        }
        else
        {
            Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
        }



        // Complete tells the store the transaction is finished, so it isn't delivered again on a
        // later launch.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product _product, PurchaseFailureReason failureReason)
    {

        // Runs the product's failure callback, which also clears its stored completion callback.
        IAPProduct prod = IAPProductList.products.Where(item => string.Equals(_product.definition.id, item.productID, StringComparison.Ordinal)).FirstOrDefault();

        if (prod != null)
        {
            prod.PurchaseFail();
        }
        // A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
        // this reason with the user to guide their troubleshooting actions.
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", _product.definition.storeSpecificId, failureReason));
    }
}
