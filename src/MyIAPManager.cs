/*
 * Sets up Unity IAP with a fixed product table and one subscription, starts purchases on request,
 * and credits the result through Data when the store reports back. Each entry path sets a flag for
 * its kind of item, then BuyProductID records the product id and amount in currentPurchaseID and
 * coinsToAdd before asking the store controller to buy. ProcessPurchase is called back by the
 * store. It validates the receipt and grants content only when the purchased id equals
 * currentPurchaseID and the matching flag is set, clearing that flag. Start must run first, and
 * goldList and cashList stay empty until getSpecificItemList runs five seconds later.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;

public class MyIAPManager : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// Rebuilt on every ProcessPurchase call from the Google Play and Apple tangle data and
    /// Application.identifier.
    /// </summary>
    private CrossPlatformValidator validator;
    /// <summary>
    /// Id and raw receipt of the latest purchase handed to ProcessPurchase; overwritten on each
    /// call, including receipts that then fail validation.
    /// </summary>
    string m_LastTransationID, m_LastReceipt;

    /// <summary>
    /// Store-independent id of the subscription; Start maps it to the store-specific product names
    /// below.
    /// </summary>
    public static string kProductIDSubscription = "subscription";

    // Apple App Store-specific product identifier for the subscription product.
    [SerializeField]
    private static string kProductNameAppleSubscription = "com.unity3d.subscription.new";

    // Google Play Store-specific product identifier subscription product.
    [SerializeField]
    private static string kProductNameGooglePlaySubscription = "com.unity3d.subscription.original";

    IStoreController controller;
    IExtensionProvider extensions;
    /// <summary>
    /// Product table registered in Start. Its order fixes list indices: goldList keeps the Gold
    /// entries in order, so goldList[0] is gold_pack_1 and goldList[2] is gold_pack_3 (remove_ads
    /// sits between them and is skipped). cashList holds only cash_pack_1, at index 0.
    /// </summary>
    public static PurchaseID_Controller[] purchaseIDController =
    {
        new PurchaseID_Controller { purchaseableType = ProductType.Consumable, itemType = ItemType.Gold, purchaseID = "gold_pack_1" },
        new PurchaseID_Controller { purchaseableType = ProductType.Consumable, itemType = ItemType.Gold, purchaseID = "gold_pack_2" },
        new PurchaseID_Controller { purchaseableType = ProductType.NonConsumable, itemType = ItemType.RemoveAds, purchaseID = "remove_ads" },
        new PurchaseID_Controller { purchaseableType = ProductType.Consumable, itemType = ItemType.Gold, purchaseID = "gold_pack_3" },
        new PurchaseID_Controller { purchaseableType = ProductType.Consumable, itemType = ItemType.Gold, purchaseID = "gold_pack_4" },
        new PurchaseID_Controller { purchaseableType = ProductType.Consumable, itemType = ItemType.Gold, purchaseID = "gold_pack_5" },
        new PurchaseID_Controller { purchaseableType = ProductType.Consumable, itemType = ItemType.Gold, purchaseID = "gold_pack_6" },
        new PurchaseID_Controller { purchaseableType = ProductType.Consumable, itemType = ItemType.Gold, purchaseID = "gold_pack_7" },
        new PurchaseID_Controller { purchaseableType = ProductType.Consumable, itemType = ItemType.Cash, purchaseID = "cash_pack_1" },
        new PurchaseID_Controller { purchaseableType = ProductType.NonConsumable, itemType = ItemType.UnlockAll, purchaseID = "unlock_all" },
    };
    public static string currentPurchaseIDs;
    /// <summary>
    /// Id last requested through BuyProductID; ProcessPurchase grants nothing for any other id.
    /// </summary>
    string currentPurchaseID;
    int itemtypeIndex;
    /// <summary>
    /// Amount ProcessPurchase credits for a gold or cash purchase, taken from BuyProductID's value
    /// argument.
    /// </summary>
    int coinsToAdd = default;
    public List<PurchaseID_Controller> goldList = new List<PurchaseID_Controller>();
    public List<PurchaseID_Controller> cashList = new List<PurchaseID_Controller>();
    /// <summary>
    /// Set by the entry methods before buying and cleared by ProcessPurchase when it grants; only
    /// one flag is consumed per purchase.
    /// </summary>
    bool isGoldPurchase, isCashPurchase, isremoveAds, isUnlockAll;

    /// <summary>
    /// Gold-list index and amount saved by GoldInApp and read back by OnShowVideoCallBack.
    /// </summary>
    int myid;
    int mycoins;

    // Start is called before the first frame update
    public void Start()
    {
        // Keeps this listener alive across scene loads so later store callbacks still reach it.
        DontDestroyOnLoad(this.gameObject);
        var module = StandardPurchasingModule.Instance();

        var builder = ConfigurationBuilder.Instance(module);
        var appleConfig = builder.Configure<IAppleConfiguration>();
        var appReceipt = appleConfig.appReceipt;
        var canMakePay = appleConfig.canMakePayments;

        // Each table entry is registered under the same id on every store.
        for (int i = 0; i < purchaseIDController.Length; i++)
        {
            builder.AddProduct(purchaseIDController[i].purchaseID, purchaseIDController[i].purchaseableType);
        }
        // The subscription has one id in code but a different product name on each store.
        builder.AddProduct(kProductIDSubscription, ProductType.Subscription, new IDs (){
            { kProductNameGooglePlaySubscription, GooglePlay.Name },
            { kProductNameAppleSubscription, MacAppStore.Name }
        });
        // Asynchronous: the store later calls OnInitialized or OnInitializeFailed. Until then
        // IsInitialized is false and BuyProductID only logs.
        UnityPurchasing.Initialize(this, builder);
        // Runs getSpecificItemList by name after five seconds; buying gold or cash by index before
        // then indexes an empty list and throws.
        Invoke("getSpecificItemList", 5f);
    }
    /// <summary>
    /// Two passes over the table: Gold entries go to goldList, then Cash entries to cashList, each
    /// in table order. The lists are appended to and never cleared.
    /// </summary>
    void getSpecificItemList()
	{
        for (int i = 0; i < purchaseIDController.Length; i++)
        {
            if (purchaseIDController[i].itemType == ItemType.Gold)
            {
                goldList.Add(purchaseIDController[i]);
            }
        }
        for (int i = 0; i < purchaseIDController.Length; i++)
        {
            if (purchaseIDController[i].itemType == ItemType.Cash)
            {
                cashList.Add(purchaseIDController[i]);
            }
        }
    }

    /// <summary>
    /// Store success callback; storing both references is what makes IsInitialized return true.
    /// </summary>
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        this.controller = controller;
        this.extensions = extensions;

        // Asks the Apple extension to restore earlier transactions right after setup. Restored
        // items come in through ProcessPurchase, where the currentPurchaseID check still decides
        // whether anything is granted.
        extensions.GetExtension<IAppleExtensions>().RestoreTransactions((result) =>
        {
            if (result)
            {
                Debug.Log("Result for restoration started is true");
            }
        });
    }

    /// <summary>
    /// Nothing is retried here. The controller stays null, so later BuyProductID and
    /// RestorePurchases calls log that purchasing is not initialized.
    /// </summary>
    public void OnInitializeFailed(InitializationFailureReason error)
    {
    }

    /// <summary>
    /// Store callback for each new or restored purchase. A failed receipt check skips all granting.
    /// Otherwise content is granted only when the product id matches currentPurchaseID exactly
    /// (ordinal, case-sensitive) and the flag for its kind is set. The result is Complete in every
    /// case, so the store treats the transaction as finished.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        bool validPurchase = true; // Presume valid for platforms with no R.V.

        m_LastTransationID = e.purchasedProduct.transactionID;
        m_LastReceipt = e.purchasedProduct.receipt;

        validator = new CrossPlatformValidator(GooglePlayTangle.Data(),
                    AppleTangle.Data(), Application.identifier);
        // Only IAPSecurityException marks the receipt invalid; any other exception from Validate
        // propagates out of ProcessPurchase.
        try
        {
            // On Google Play, result has a single product ID.
            // On Apple stores, receipts contain multiple products.
            var result = validator.Validate(e.purchasedProduct.receipt);
            // For informational purposes, we list the receipt(s)
            foreach (IPurchaseReceipt productReceipt in result)
            {
                Debug.Log(productReceipt.productID);
                Debug.Log(productReceipt.purchaseDate);
                Debug.Log(productReceipt.transactionID);
            }
        }
        catch (IAPSecurityException)
        {
            Debug.Log("Invalid receipt, not unlocking content");
            validPurchase = false;
        }

        if (validPurchase)
        {
            Debug.Log("Purchase is valid");

            // Unlock the appropriate content here.
            if (string.Equals(e.purchasedProduct.definition.id, currentPurchaseID, System.StringComparison.Ordinal))
            {
                Debug.Log("Product Type : " + e.purchasedProduct.definition.type);
                if (e.purchasedProduct.definition.type == ProductType.Consumable)
                {
                    // Cash takes precedence over gold when both flags are set.
                    if (isCashPurchase)
                    {
                        // The flag is cleared before crediting, so a repeated callback for the
                        // same id credits nothing.
                        isCashPurchase = false;
                        Data.CoinsAddition(coinsToAdd);
                        Debug.Log("Add Cash: " + coinsToAdd);
                    }

                    else if (isGoldPurchase)
                    {
                        isGoldPurchase = false;
                        Data.GoldAddition(coinsToAdd);
                        Debug.Log("Add Gold : " + coinsToAdd);
                    }
                }
                else if (e.purchasedProduct.definition.type == ProductType.NonConsumable)
                {
                    // Remove-ads takes precedence over unlock-all; neither reads coinsToAdd.
                    if (isremoveAds)
                    {
                        isremoveAds = false;
                        Debug.Log("Remove Ads Purchased");
                        Data.RemoveAdsPurchased();
                    }
                    else if (isUnlockAll)
                    {
                        isUnlockAll = false;
                        Data.UnlockAllPurchased();
                    }
                }
                Debug.LogError("Target Purchased Succefully of ID " + e.purchasedProduct.definition.id);
            }
        }
        return PurchaseProcessingResult.Complete;
    }

    /// <summary>
    /// Called by the store when a purchase does not go through; nothing is granted or reset here.
    /// </summary>
    public void OnPurchaseFailed(Product i, PurchaseFailureReason p)
    {
    }
    /// <summary>
    /// Does not buy directly. It saves id and coins for OnShowVideoCallBack, and sets static fields
    /// on an Android Java class that name this GameObject and OnShowVideoCallBack. Then it asks
    /// MyAdvertisementManager to show a confirmation video. It needs the Android Java runtime.
    /// </summary>
    public void GoldInApp(int id, int coins)
    {
        Debug.Log("lordetec--购买金币:" + gameObject.name);
        myid = id;
        mycoins = coins;

        AndroidJavaClass VideoLoaderClass = new AndroidJavaClass("org.roid.oms.media.VideoLoader");
            VideoLoaderClass.SetStatic<string>("rewardObject", gameObject.name);
            VideoLoaderClass.SetStatic<string>("rewardFunction", "OnShowVideoCallBack");
            VideoLoaderClass.SetStatic<string>("rewardId", "product_id");
            MyAdvertisementManager.OnShowConfirmVideoAds();
                       
    }

    /// <summary>
    /// id indexes cashList, which has one entry, so only 0 is valid; coins becomes the amount
    /// credited as cash.
    /// </summary>
    public void CashInApp(int id, int coins)
    {
        isCashPurchase = true;

        BuyProductID(cashList[id].purchaseID, coins);
    }

    /// <summary>
    /// Stores productId and value before the initialization check, so they are overwritten even
    /// when no purchase starts. The outcome of a started purchase arrives later through
    /// ProcessPurchase or OnPurchaseFailed.
    /// </summary>
    public void BuyProductID(string productId, int value = 0)
    {
        currentPurchaseID = productId;
        coinsToAdd = value;

        Debug.Log("Purchasing id received is " + productId);

        Debug.Log(string.Format("Purchasing product id is {0}", productId));
        // If Purchasing has been initialized ...
        if (IsInitialized())
        {
            // WithID returns null for an id that was not registered in Start.
            Product product = controller.products.WithID(productId);

            // If the look up found a product for this device's store and that product is ready to be sold ... 
            if (product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));

                controller.InitiatePurchase(product);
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

    /// <summary>
    /// True only after OnInitialized has stored both the controller and the extensions.
    /// </summary>
    private bool IsInitialized()
    {
        return controller != null && extensions != null;
    }

    /// <summary>
    /// Sets isUnlockAll, then buys the first UnlockAll entry. Its table index (9 for unlock_all) is
    /// passed as value, and ProcessPurchase does not read it for a non-consumable.
    /// </summary>
    public void UnlockAll()
    {
        isUnlockAll = true;
        for (int i = 0; i < purchaseIDController.Length; i++)
        {
            if (purchaseIDController[i].itemType == ItemType.UnlockAll)
            {
                BuyProductID(purchaseIDController[i].purchaseID, i);
                return;
            }
        }
    }

    /// <summary>
    /// Same pattern as UnlockAll: remove_ads sits at index 2, so coinsToAdd becomes 2 and goes
    /// unread.
    /// </summary>
    public void RemoveAds()
    {
        isremoveAds = true;
        for (int i = 0; i < purchaseIDController.Length; i++)
        {
            if (purchaseIDController[i].itemType == ItemType.RemoveAds)
            {
                BuyProductID(purchaseIDController[i].purchaseID, i);
                return;
            }
        }
    }

    /// <summary>
    /// Runs only on iPhone and macOS players; on other platforms it logs and stops.
    /// </summary>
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
            var apple = extensions.GetExtension<IAppleExtensions>();
            // Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
            // the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
            apple.RestoreTransactions((result) =>
            {
                // The first phase of restoration. If no more responses are received on ProcessPurchase then 
                // no purchases are available to be restored.
                Debug.Log("RestorePurchases continuing: " + result.ToString() +
                    ". If no further messages, no purchases available to restore.");
                // After the restore callback, starts a purchase for each NonConsumable entry in
                // table order with value 0. Each call overwrites currentPurchaseID, so it ends as
                // unlock_all, the last such entry.
                for (int i = 0; i < purchaseIDController.Length; i++)
                {
                    if (purchaseIDController[i].purchaseableType == ProductType.NonConsumable)
                    {
                        BuyProductID(purchaseIDController[i].purchaseID, 0);
                    }
                }
            });
        }
        else
        {
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }

    /// <summary>
    /// Shows a short Android toast of str.ToString(). The toast is built inside runOnUiThread so it
    /// is created on the activity's UI thread, as Android UI calls require.
    /// </summary>
    void toastText(object str)
    {
        var unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        var activity = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");
        var Toast = new AndroidJavaClass("android.widget.Toast");
        AndroidJavaObject context = activity.Call<AndroidJavaObject>("getApplicationContext");
        activity.Call("runOnUiThread", new AndroidJavaRunnable(() =>
        {
            var strText = new AndroidJavaObject("java.lang.String", str.ToString());
            Toast.CallStatic<AndroidJavaObject>("makeText", context, strText, Toast.GetStatic<int>("LENGTH_SHORT")).Call("show");
        }));
    }
    /// <summary>
    /// Named as the callback in GoldInApp. The id argument is ignored, and the pack comes from
    /// myid: for example, myid 2 buys gold_pack_3 and credits mycoins as gold.
    /// </summary>
    void OnShowVideoCallBack(string id)
    {
        isGoldPurchase = true;
        BuyProductID(goldList[myid].purchaseID, mycoins);
    }
}
