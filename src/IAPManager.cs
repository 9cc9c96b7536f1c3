using System;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Extension;

/// <summary>
/// Unity IAP listener that registers eight consumable products and forwards each delivered
/// purchase, with its transaction id, to MenuPrincipalManager.
/// </summary>
public class IAPManager : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// Set in Awake with no check, so the most recently awakened IAPManager becomes the instance.
    /// </summary>
    public static IAPManager instance { get; set; }

    /// <summary>
    /// These ids are registered with the builder and compared in ProcessPurchase, so reassigning
    /// one after InitializePurchasing makes purchases of it fall into the unrecognized branch.
    /// </summary>
    public static string PRODUCT_2500_GEMAS = "2500g";
    public static string PRODUCT_8000_GEMAS = "8000g";
    public static string PRODUCT_30000_GEMAS = "30000g";
    public static string PRODUCT_170000_GEMAS = "170000g";

    public static string PRODUCT_LEGENDARIO_0 = "legendario0";
    public static string PRODUCT_LEGENDARIO_1 = "legendario1";
    public static string PRODUCT_LEGENDARIO_2 = "legendario2";
    public static string PRODUCT_LEGENDARIO_3 = "legendario3";

    /// <summary>
    /// Static, so it outlives this component; Start skips initialization when a previous instance
    /// already completed it.
    /// </summary>
    private static IStoreController m_StoreController;          // The Unity Purchasing system.
    private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.

    // Apple App Store-specific product identifier for the subscription item.
    private static string kProductNameAppleSubscription = "com.unity3d.subscription.new";

    // Google Play Store-specific product identifier subscription item.
    private static string kProductNameGooglePlaySubscription = "com.unity3d.subscription.original";

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        // If we haven't set up the Unity Purchasing reference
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
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        // All products are consumable: they can be bought repeatedly, and RestorePurchases does
        // not bring them back.
        builder.AddProduct(PRODUCT_2500_GEMAS, ProductType.Consumable);
        builder.AddProduct(PRODUCT_8000_GEMAS, ProductType.Consumable);
        builder.AddProduct(PRODUCT_30000_GEMAS, ProductType.Consumable);
        builder.AddProduct(PRODUCT_170000_GEMAS, ProductType.Consumable);
        
        builder.AddProduct(PRODUCT_LEGENDARIO_0, ProductType.Consumable);
        builder.AddProduct(PRODUCT_LEGENDARIO_1, ProductType.Consumable);
        builder.AddProduct(PRODUCT_LEGENDARIO_2, ProductType.Consumable);
        builder.AddProduct(PRODUCT_LEGENDARIO_3, ProductType.Consumable);
        
        // Asynchronous; the result arrives later through OnInitialized or OnInitializeFailed, and
        // until then IsInitialized stays false.
        UnityPurchasing.Initialize(this, builder);
    }

    private bool IsInitialized()
    {
        // Both references are assigned together in OnInitialized, so either both are null or
        // neither is.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    public void Buy2500Gemas()
    {
        // Buy the consumable product using its general identifier. Expect a response either 
        // through ProcessPurchase or OnPurchaseFailed asynchronously.
       BuyProductID(PRODUCT_2500_GEMAS);
    }

    public void Buy8000Gemas()
    {

       BuyProductID(PRODUCT_8000_GEMAS);
    }

    public void Buy30000Gemas()
    {

       BuyProductID(PRODUCT_30000_GEMAS);
    }

    public void Buy170000Gemas()
    {

       BuyProductID(PRODUCT_170000_GEMAS);
    }
    public void BuyLegendario0()
    {

       BuyProductID(PRODUCT_LEGENDARIO_0);
    }

    public void BuyLegendario1()
    {

       BuyProductID(PRODUCT_LEGENDARIO_1);
    }

    public void BuyLegendario2()
    {

       BuyProductID(PRODUCT_LEGENDARIO_2);
    }

    public void BuyLegendario3()
    {

       BuyProductID(PRODUCT_LEGENDARIO_3);
    }

    public string getPrecios()
    {
        string res = "";
        
        // Requires OnInitialized to have run; before that m_StoreController is null and this line
        // throws.
        foreach(Product producto in m_StoreController.products.all)
        {
            if(producto.availableToPurchase)
            {
                // Fields within a product are joined with " - ", and no separator is placed
                // between products.
                res += string.Join(" - ", new string[] { producto.metadata.localizedTitle, producto.metadata.localizedDescription, producto.metadata.isoCurrencyCode, producto.metadata.localizedPrice.ToString(), producto.metadata.localizedPriceString });
                Debug.Log(string.Join(" - ", new string[] { producto.metadata.localizedTitle, producto.metadata.localizedDescription, producto.metadata.isoCurrencyCode, producto.metadata.localizedPrice.ToString(), producto.metadata.localizedPriceString }));
            }
        }

        return res;
    }

    public string getPrecio2500Gemas() 
    {
        return getPrecioId(PRODUCT_2500_GEMAS);
    }

    public string getPrecio8000Gemas() 
    {
        return getPrecioId(PRODUCT_8000_GEMAS);
    }

    public string getPrecio30000Gemas() 
    {
        return getPrecioId(PRODUCT_30000_GEMAS);
    }

    public string getPrecio170000Gemas() 
    {
        return getPrecioId(PRODUCT_170000_GEMAS);
    }

    public string getPrecioLegendario(string num)
    {
        if("0".Equals(num))
        {
            return getPrecioId(PRODUCT_LEGENDARIO_0);
        }
        else if("1".Equals(num))
        {
            return getPrecioId(PRODUCT_LEGENDARIO_1);
        }
        else if("2".Equals(num))
        {
            return getPrecioId(PRODUCT_LEGENDARIO_2);
        }
        else if("3".Equals(num))
        {
            return getPrecioId(PRODUCT_LEGENDARIO_3);
        }
        // Any value other than "0" to "3", including null, falls back to the legendario0 price.
        return getPrecioId(PRODUCT_LEGENDARIO_0);
    }

    private string getPrecioId(string productId)
    {
        // Requires initialization and an id registered in InitializePurchasing, because WithID
        // returns null for unknown ids.
        return m_StoreController.products.WithID(productId).metadata.localizedPriceString;
    }

    /// <summary>
    /// Does nothing when the product is missing or not purchasable. Any exception, including the
    /// one thrown before initialization, is only logged, so the caller gets no signal.
    /// </summary>
    void BuyProductID(string productId)
    {
        try
        {
            Product product = m_StoreController.products.WithID(productId);
            if (product != null && product.availableToPurchase)
            {
                m_StoreController.InitiatePurchase(product);
            }
        }
        catch (Exception ex)
        {
            Debug.Log("BuyProductID: FAIL. Exception during purchase. " + ex);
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
            // Restoration runs only on iPhone and macOS players; other platforms just log.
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

        // Overall Purchasing system, configured with products for this application.
        m_StoreController = controller;
        // Store specific subsystem, for accessing device-specific store features.
        m_StoreExtensionProvider = extensions;

        // Must stay after the two assignments above, because the button prices are read through
        // m_StoreController. It also requires an active GameObject named "UIManager" holding a
        // UIMenuManager.
        GameObject.Find("UIManager").GetComponent<UIMenuManager>().ponerPrecioBotonesCompra();
    }


    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }


    /// <summary>
    /// Each recognized id is handed to a GameObject named "MenuPrincipal", which must be active
    /// when the store delivers the purchase.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        // Ordinal comparison, so ids must match exactly, including case.
        if (String.Equals(args.purchasedProduct.definition.id, PRODUCT_2500_GEMAS, StringComparison.Ordinal))
        {
            Debug.Log("COMPRADO 2500 Gemas");
            GameObject.Find("MenuPrincipal").GetComponent<MenuPrincipalManager>().CompraIAPRealizada(PRODUCT_2500_GEMAS, args.purchasedProduct.transactionID);
        }
        else if (String.Equals(args.purchasedProduct.definition.id, PRODUCT_8000_GEMAS, StringComparison.Ordinal))
        {
            Debug.Log("COMPRADO 8000 Gemas");
            GameObject.Find("MenuPrincipal").GetComponent<MenuPrincipalManager>().CompraIAPRealizada(PRODUCT_8000_GEMAS, args.purchasedProduct.transactionID);
        }
        else if (String.Equals(args.purchasedProduct.definition.id, PRODUCT_30000_GEMAS, StringComparison.Ordinal))
        {
            Debug.Log("COMPRADO 30000 Gemas");
            GameObject.Find("MenuPrincipal").GetComponent<MenuPrincipalManager>().CompraIAPRealizada(PRODUCT_30000_GEMAS, args.purchasedProduct.transactionID);
        }
        else if (String.Equals(args.purchasedProduct.definition.id, PRODUCT_170000_GEMAS, StringComparison.Ordinal))
        {
            Debug.Log("COMPRADO 170000 Gemas");
            GameObject.Find("MenuPrincipal").GetComponent<MenuPrincipalManager>().CompraIAPRealizada(PRODUCT_170000_GEMAS, args.purchasedProduct.transactionID);
        }
        else if (String.Equals(args.purchasedProduct.definition.id, PRODUCT_LEGENDARIO_0, StringComparison.Ordinal))
        {
            Debug.Log("COMPRADO Legendario 0");
            GameObject.Find("MenuPrincipal").GetComponent<MenuPrincipalManager>().CompraIAPRealizada(PRODUCT_LEGENDARIO_0, args.purchasedProduct.transactionID);
        }
        else if (String.Equals(args.purchasedProduct.definition.id, PRODUCT_LEGENDARIO_1, StringComparison.Ordinal))
        {
            Debug.Log("COMPRADO Legendario 1");
            GameObject.Find("MenuPrincipal").GetComponent<MenuPrincipalManager>().CompraIAPRealizada(PRODUCT_LEGENDARIO_1, args.purchasedProduct.transactionID);
        }
        else if (String.Equals(args.purchasedProduct.definition.id, PRODUCT_LEGENDARIO_2, StringComparison.Ordinal))
        {
            Debug.Log("COMPRADO Legendario 2");
            GameObject.Find("MenuPrincipal").GetComponent<MenuPrincipalManager>().CompraIAPRealizada(PRODUCT_LEGENDARIO_2, args.purchasedProduct.transactionID);
        }
        else if (String.Equals(args.purchasedProduct.definition.id, PRODUCT_LEGENDARIO_3, StringComparison.Ordinal))
        {
            Debug.Log("COMPRADO Legendario 3");
            GameObject.Find("MenuPrincipal").GetComponent<MenuPrincipalManager>().CompraIAPRealizada(PRODUCT_LEGENDARIO_3, args.purchasedProduct.transactionID);
        }
        else
        {
            // An unrecognized product only shows a popup and is still reported as Complete below.
            GameObject.Find("UIManager").GetComponent<UIMenuManager>().MostrarPopupInfo(LM.Text("Desconectado"), Utils.formatearTexto(LM.Text("Se produjo un error al conectar con el servidor"), 20), LM.Text("Vale"), Utils.ACC_INFO_ACEPTAR);
            Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
        }

        // Return a flag indicating whether this product has completely been received, or if the application needs 
        // to be reminded of this purchase at next app launch. Use PurchaseProcessingResult.Pending when still 
        // saving purchased products to the cloud, and when that save is delayed. 
        return PurchaseProcessingResult.Complete;
    }


    /// <summary>
    /// Logs the store-specific id, which can differ from the general id used everywhere else in
    /// this class.
    /// </summary>
    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
        // this reason with the user to guide their troubleshooting actions.
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
    }
}
