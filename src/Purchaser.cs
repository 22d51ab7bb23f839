using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Bridges the shop UI to Unity IAP. The store handles are static, so every Purchaser shares one
/// initialized store.
/// </summary>
public class Purchaser : MonoBehaviour, IStoreListener
{
    #region Declarations

    /// <summary>
    /// Set only in OnInitialized. Start skips initialization while this is non-null, so the store
    /// is built once.
    /// </summary>
    private static IStoreController m_StoreController;
    private static IExtensionProvider m_StoreExtensionProvider;

    public static string ProductIDRemoveAds = "remove_ads";

    /// <summary>
    /// Each entry must equal a store product ID and also the name of a shop item GameObject,
    /// because ProcessPurchase looks the item up by product ID.
    /// </summary>
    public static List<string> cardbackList = new List<string>();
    public static List<string> decktypeList = new List<string>();
    public static List<string> setuptypeList = new List<string>();
    /// <summary>
    /// Only the latest ID per category is kept. ProcessPurchase matches incoming products against
    /// these fields.
    /// </summary>
    [SerializeField] private static string cardBackBeingPurchased = string.Empty;
    [SerializeField] private static string deckTypeBeingPurchased = string.Empty;
    [SerializeField] private static string setupTypeBeingPurchased = string.Empty;

    #endregion

    #region Start & Init

    void Start()
    {
        // Build lists from product ID store numbers
        // Add these in Services window in Unity, and in the IAP page on iTunes
        // Make sure the spelling is exactly the same
        cardbackList.Add("cardback_default");
        cardbackList.Add("cardback_vip");
        cardbackList.Add("cardback_giraffe");
        cardbackList.Add("cardback_rainbow");
        cardbackList.Add("cardback_starry");
        cardbackList.Add("cardback_somanyquestions");

        decktypeList.Add("decktype_standard");
        decktypeList.Add("decktype_euchre");
        decktypeList.Add("decktype_jokers");

        setuptypeList.Add("setup_kingscup");
        setuptypeList.Add("setup_ridethebus");

        // Initialization is asynchronous. Until OnInitialized runs, buy and restore calls only log
        // and return.
        if (m_StoreController == null)
        {
            InitializePurchasing();
        }
    }

    public void InitializePurchasing()
    {
        if (IsInitialized())
        {
            return;
        }

        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        // Basically, this goes through each of the product IDs and binds them for purchasing.
        cardbackList.ForEach(cardID =>
        {
            Debug.Log("Building: " + cardID);
            // Non-consumable products stay owned on the store account, which is what lets
            // RestorePurchases return them.
            builder.AddProduct(cardID, ProductType.NonConsumable);
        });

        decktypeList.ForEach(deckID =>
        {
            Debug.Log("Building: " + deckID);
            builder.AddProduct(deckID, ProductType.NonConsumable);
        });

        setuptypeList.ForEach(setupID =>
        {
            Debug.Log("Building: " + setupID);
            builder.AddProduct(setupID, ProductType.NonConsumable);
        });

        builder.AddProduct(ProductIDRemoveAds, ProductType.NonConsumable);

        // The result arrives later through OnInitialized or OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);
    }


    private bool IsInitialized()
    {
        // Both handles are assigned together, so either one alone never counts as initialized.
        return (m_StoreController != null && m_StoreExtensionProvider != null);
    }

    #endregion

    #region Buying

    public void BuyCardBack(string id)
    {
        // Record the ID before starting the purchase so ProcessPurchase can tell which category
        // the callback belongs to. A second BuyCardBack overwrites the first.
        cardBackBeingPurchased = id;
        Debug.Log(cardBackBeingPurchased);
        BuyProductID(id);
    }

    public void BuyDeckType(string id)
    {
        deckTypeBeingPurchased = id;
        Debug.Log(deckTypeBeingPurchased);
        BuyProductID(id);
    }

    public void BuySetupType(string id)
    {
        setupTypeBeingPurchased = id;
        Debug.Log(setupTypeBeingPurchased);
        BuyProductID(id);
    }

    /// <summary>
    /// Remove-ads is matched by its constant, so it needs no tracking field.
    /// </summary>
    public void BuyRemoveAds()
    {
        BuyProductID(ProductIDRemoveAds);
    }


    //Runs when you hit buy. Triggers StoreKit and connects with process purchase on success
    private void BuyProductID(string productId)
    {
        // A request made before initialization is dropped, not queued.
        if (IsInitialized())
        {
            Product product = m_StoreController.products.WithID(productId);

            // WithID yields null for any ID that was not added in InitializePurchasing.
            if (product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                m_StoreController.InitiatePurchase(product);
            }
            else
            {
                Debug.Log("BuyProductID: " + productId +
                          " FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        }
        else
        {
            Debug.Log("BuyProductID FAIL. Not initialized.");
        }
    }

    #endregion

    #region Restore Purchases

    public void RestorePurchases()
    {
        if (!IsInitialized())
        {
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        // Restoring is offered only on Apple players. Restored items come back through
        // ProcessPurchase.
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            Debug.Log("RestorePurchases started ...");
            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();

            apple.RestoreTransactions((result) =>
            {
                // The first phase of restoration. If no more responses are received on ProcessPurchase then
                // no purchases are available to be restored.
                Debug.Log("RestorePurchases continuing: " + result +
                          ". If no further messages, no purchases available to restore.");
            });
        }
        else
        {
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }

    #endregion

    #region Store Listener Stuff

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        Debug.Log("OnInitialized: PASS");
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;
    }


    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }

    /// <summary>
    /// Only a product equal to the ID last passed to a Buy method this session, or remove_ads,
    /// reaches a handler. Any other product, including restored ones, takes the unrecognized
    /// branch. Each handler needs an active GameObject named exactly as the product ID with a
    /// ShopItemScript.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        Debug.Log(cardBackBeingPurchased);
        // Card backs are tested first, so an ID also held in a later field is handled as a card
        // back.
        if (args.purchasedProduct.definition.id == cardBackBeingPurchased)
        {
            Debug.Log(string.Format("ProcessCardBackPurchase: PASS. Product: '{0}'",
                args.purchasedProduct.definition.id));
            //Find the necessary gameObject with a script that tells how to handle this, then call ThisUsableItemPurchased()
            GameObject.Find(args.purchasedProduct.definition.id).GetComponent<ShopItemScript>()
                .ThisUsableItemPurchased();
        }
        else if (args.purchasedProduct.definition.id == deckTypeBeingPurchased)
        {
            Debug.Log(string.Format("ProcessDeckTypePurchase: PASS. Product: '{0}'",
                args.purchasedProduct.definition.id));
            //Find the necessary gameObject with a script that tells how to handle this, then call ThisUsableItemPurchased()
            GameObject.Find(args.purchasedProduct.definition.id).GetComponent<ShopItemScript>()
                .ThisUsableItemPurchased();
        }
        else if (args.purchasedProduct.definition.id == setupTypeBeingPurchased)
        {
            Debug.Log(string.Format("ProcessDeckTypePurchase: PASS. Product: '{0}'",
                args.purchasedProduct.definition.id));
            //Find the necessary gameObject with a script that tells how to handle this, then call ThisUsableItemPurchased()
            GameObject.Find(args.purchasedProduct.definition.id).GetComponent<ShopItemScript>()
                .ThisUsableItemPurchased();
        }
        else if (String.Equals(args.purchasedProduct.definition.id, ProductIDRemoveAds, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            // The ad flag is set before the shop entry is updated.
            AdManager.singleton.removeAds = true;
            GameObject.Find(args.purchasedProduct.definition.id).GetComponent<ShopItemScript>()
                .ThisStaticUsedItemPurchased();
        }
        else
        {
            Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'",
                args.purchasedProduct.definition.id));
        }


        // Return a flag indicating whether this product has completely been received, or if the application needs 
        // to be reminded of this purchase at next app launch. Use PurchaseProcessingResult.Pending when further
        // processing, such as a server validation, is required.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // This logs the store-specific ID, which can differ from the definition ID used everywhere
        // else.
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}",
            product.definition.storeSpecificId, failureReason));
    }

    #endregion
}
