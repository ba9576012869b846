using System;
using System.IO;
using System.Net;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Extension;

/// <summary>
/// Bridges Unity IAP to the shop. It registers the consumable products, starts purchases and hands
/// completed ones to ShopMenuControlHandler. The loading overlay iapLoadingBG is hidden on every
/// outcome.
/// </summary>
public class IAPManager : MonoBehaviour, IStoreListener
{
    [SerializeField] ShopMenuControlHandler shopMenuControlHandler;
    [SerializeField] GameObject iapLoadingBG;
    [SerializeField] PopupCanvasManager popupCanvasManager;

    public static string PRODUCT_PATIENTBOOSTER = "com.dradavan.minihospital.patientbooster";
    public static string PRODUCT_MARKETINGBOOSTER = "com.dradavan.minihospital.marketingbooster";
    public static string PRODUCT_COMBOPACK = "com.dradavan.minihospital.combo_pack";
    public static string PRODUCT_100Gems = "com.dradavan.minihospital.100gems";
    public static string PRODUCT_500Gems = "com.dradavan.minihospital.500gems";
    public static string PRODUCT_6000Gems = "com.dradavan.minihospital.6000gems";
    public static string PRODUCT_15000Gems = "com.dradavan.minihospital.15000gems";

    // Unity IAP objects
    private static IStoreController m_StoreController;
    /// <summary>
    /// These are static, so the store connection outlives this component. A re-created IAPManager
    /// skips initialising again in Start.
    /// </summary>
    private static IExtensionProvider m_StoreExtensionProvider;

    /// <summary>
    /// Set in Awake to the most recent instance, while the store fields stay shared by all
    /// instances.
    /// </summary>
    public static IAPManager Instance { get; set; }

    private void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        if (m_StoreController == null)
        {
            // Begin to configure our connection to Purchasing
            InitializePurchasing();
        }
    }

    public void InitializePurchasing()
    {
        // If we have already connected to Purchasing ...
        if (IsInitialized())
        {
            // ... we are done here.
            return;
        }

        // Create a builder, first passing in a suite of Unity provided stores.
        var module = StandardPurchasingModule.Instance();
        // Each ID must match a product set up in the store. All are consumable, so they can be
        // bought any number of times.
        var builder = ConfigurationBuilder.Instance(module);
        // ... and afterwards adding additional products.
        builder.AddProduct(PRODUCT_PATIENTBOOSTER, ProductType.Consumable);
        builder.AddProduct(PRODUCT_MARKETINGBOOSTER, ProductType.Consumable);
        builder.AddProduct(PRODUCT_COMBOPACK, ProductType.Consumable);
        builder.AddProduct(PRODUCT_100Gems, ProductType.Consumable);
        builder.AddProduct(PRODUCT_500Gems, ProductType.Consumable);
        builder.AddProduct(PRODUCT_6000Gems, ProductType.Consumable);
        builder.AddProduct(PRODUCT_15000Gems, ProductType.Consumable);

        // This finishes asynchronously, through either OnInitialized or OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);
    }

    private bool IsInitialized()
    {
        // Only say we are initialized if both the Purchasing references are set.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    public void BuyPatientBooster()
    {
        // Buy the consumable product using its general identifier. Expect a response either 
        // through ProcessPurchase or OnPurchaseFailed asynchronously.
        BuyProductID(PRODUCT_PATIENTBOOSTER);
    }

    public void BuyMarketingBooster()
    {
        // Buy the consumable product using its general identifier. Expect a response either 
        // through ProcessPurchase or OnPurchaseFailed asynchronously.
        BuyProductID(PRODUCT_MARKETINGBOOSTER);
    }

    public void BuyComboPack()
    {
        // Buy the consumable product using its general identifier. Expect a response either 
        // through ProcessPurchase or OnPurchaseFailed asynchronously.
        BuyProductID(PRODUCT_COMBOPACK);
    }

    public void Buy100Gems()
    {
        // Buy the consumable product using its general identifier. Expect a response either 
        // through ProcessPurchase or OnPurchaseFailed asynchronously.
        BuyProductID(PRODUCT_100Gems);
    }

    public void Buy500Gems()
    {
        // Buy the consumable product using its general identifier. Expect a response either 
        // through ProcessPurchase or OnPurchaseFailed asynchronously.
        BuyProductID(PRODUCT_500Gems);
    }

    public void Buy6000Gems()
    {
        // Buy the consumable product using its general identifier. Expect a response either 
        // through ProcessPurchase or OnPurchaseFailed asynchronously.
        BuyProductID(PRODUCT_6000Gems);
    }

    public void Buy15000Gems()
    {
        // Buy the consumable product using its general identifier. Expect a response either 
        // through ProcessPurchase or OnPurchaseFailed asynchronously.
        BuyProductID(PRODUCT_15000Gems);
    }

    /// <summary>
    /// Checks connectivity first, then whether the store is ready. Every failure path hides the
    /// loading overlay so the UI is not left blocked. isOnline makes a synchronous web request, so
    /// the main thread waits on it.
    /// </summary>
    void BuyProductID(string productId)
    {
        if(isOnline())
        {

            // If Purchasing has been initialized ...
            if (IsInitialized())
            {
                // ... look up the Product reference with the general product identifier and the Purchasing 
                // system's products collection.
                Product product = m_StoreController.products.WithID(productId);

                // If the look up found a product for this device's store and that product is ready to be sold ... 
                if (product != null && product.availableToPurchase)
                {
                    // The overlay stays up until ProcessPurchase or OnPurchaseFailed is called.
                    Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                    // ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed 
                    // asynchronously.
                    m_StoreController.InitiatePurchase(product);
                }
                // Otherwise ...
                else
                {
                    // ... report the product look-up failure situation  
                    Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                    iapLoadingBG.SetActive(false);
                }
            }
            // Otherwise ...
            else
            {
                // ... report the fact Purchasing has not succeeded initializing yet. Consider waiting longer or 
                // retrying initialiization.
                Debug.Log("BuyProductID FAIL. Not initialized.");
                iapLoadingBG.SetActive(false);
            }

        }
        else
        {
            popupCanvasManager.ActivatePopupErrorBoxCanvas("Please check your connection.");
            iapLoadingBG.SetActive(false);
        }
    }    

    // Restore purchases previously made by this customer. Some platforms automatically restore purchases, like Google. 
    // Apple currently requires explicit purchase restoration for IAP, conditionally displaying a password prompt.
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
            // ... begin restoring purchases
            Debug.Log("RestorePurchases started ...");

            // Fetch the Apple store-specific subsystem.
            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            // Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
            // the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
            apple.RestoreTransactions((result) => {
                // The first phase of restoration. If no more responses are received on ProcessPurchase then 
                // no purchases are available to be restored.
                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
            });
        }
        // Otherwise ...
        else
        {
            // We are not running on an Apple device. No work is necessary to restore purchases.
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }


    //  
    // --- IStoreListener
    //

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Purchasing has succeeded initializing. Collect our Purchasing references.
        Debug.Log("OnInitialized: PASS");

        // Overall Purchasing system, configured with products for this application.
        m_StoreController = controller;
        // Store specific subsystem, for accessing device-specific store features.
        m_StoreExtensionProvider = extensions;
    }


    /// <summary>
    /// IsInitialized stays false after this, so later calls to BuyProductID take the "not
    /// initialized" path.
    /// </summary>
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
        iapLoadingBG.SetActive(false);
    }


    /// <summary>
    /// Routes a finished purchase by product ID, using an ordinal (exact, case-sensitive)
    /// comparison. Returning Complete tells the store the item was delivered, so it is not sent
    /// again at the next launch. An unrecognized ID is logged and still marked complete.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        // A consumable product has been purchased by this user.
        if (String.Equals(args.purchasedProduct.definition.id, PRODUCT_PATIENTBOOSTER, StringComparison.Ordinal))
        {
            shopMenuControlHandler.CompletePurchasePatientBooster();
        }
        else if (string.Equals(args.purchasedProduct.definition.id, PRODUCT_MARKETINGBOOSTER, StringComparison.Ordinal))
        {
            shopMenuControlHandler.CompletePurchaseMarketingBooster();
        }
        else if (string.Equals(args.purchasedProduct.definition.id, PRODUCT_COMBOPACK, StringComparison.Ordinal))
        {
            shopMenuControlHandler.CompleteComboPack();
        }
        else if (String.Equals(args.purchasedProduct.definition.id, PRODUCT_100Gems, StringComparison.Ordinal))
        {
            shopMenuControlHandler.CompletePurchase100Gems();
        }
        else if (string.Equals(args.purchasedProduct.definition.id, PRODUCT_500Gems, StringComparison.Ordinal))
        {
            shopMenuControlHandler.CompletePurchase500Gems();
        }
        else if (string.Equals(args.purchasedProduct.definition.id, PRODUCT_6000Gems, StringComparison.Ordinal))
        {
            shopMenuControlHandler.CompletePurchase6000Gems();
        }
        else if (string.Equals(args.purchasedProduct.definition.id, PRODUCT_15000Gems, StringComparison.Ordinal))
        {
            shopMenuControlHandler.CompletePurchase15000Gems();
        }
        else
        {
            Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
        }

        iapLoadingBG.SetActive(false);
        // Return a flag indicating whether this product has completely been received, or if the application needs 
        // to be reminded of this purchase at next app launch. Use PurchaseProcessingResult.Pending when still 
        // saving purchased products to the cloud, and when that save is delayed. 
        return PurchaseProcessingResult.Complete;
    }


    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        iapLoadingBG.SetActive(false);
        // A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
        // this reason with the user to guide their troubleshooting actions.
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
    }

    /// <summary>
    /// Any non-empty reply from the fixed URL counts as online. An exception, timeout or non-2xx
    /// status gives the empty string, which counts as offline.
    /// </summary>
    private bool isOnline()
    {
        string HtmlText = GetHtmlFromUri("http://google.com");
        if (HtmlText == string.Empty)
        {
            // No Connection
            return false;
        }
        
        return true;
    }

    private string GetHtmlFromUri(string resource)
    {
        string html = string.Empty;
        HttpWebRequest req = (HttpWebRequest)WebRequest.Create(resource);
        try
        {
            using (HttpWebResponse resp = (HttpWebResponse)req.GetResponse())
            {
                // Status codes 200 through 298 are accepted.
                bool isSuccess = (int)resp.StatusCode < 299 && (int)resp.StatusCode >= 200;
                if (isSuccess)
                {
                    using (StreamReader reader = new StreamReader(resp.GetResponseStream()))
                    {
                        //We will read data via the response stream
                        char[] cs = new char[80];
                        // All 80 slots are appended whatever Read returns, so any accepted
                        // response yields an 80-character string. Slots that were not read stay
                        // '\0'.
                        reader.Read(cs, 0, cs.Length);
                        foreach (char ch in cs)
                        {

                            html += ch;
                        }
                    }
                }
            }
        }
        catch
        {
            // Every failure, including an exception thrown by GetResponse, is turned into the
            // empty string.
            return "";
        }
        return html;

    }

}
