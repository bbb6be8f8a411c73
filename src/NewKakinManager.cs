/*
 * Sets up Unity IAP for a list of non-consumable items and handles buying and restoring them.
 * Awake registers each item's productName and starts initialization with this object as the
 * listener. OnInitialized then stores the controller and the store extensions that PressNonKakin
 * and RestoreButtonClick use. Completing a purchase of a listed item increments the saved purchase
 * counter, which hides the banner in AdmobManager and stops interstitials in PlayerDeath.
 * m_PurchaseInProgress blocks another purchase until ProcessPurchase or OnPurchaseFailed clears
 * it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Extension;

[AddComponentMenu("Unity IAP/Demo")]
public class NewKakinManager : MonoBehaviour, IStoreListener
{
    int m_SelectedItemIndex = -1;

    private IStoreController m_Controller;

    private IAppleExtensions m_AppleExtensions;
    private IMoolahExtension m_MoolahExtensions;
    private ISamsungAppsExtensions m_SamsungExtensions;
    private IMicrosoftExtensions m_MicrosoftExtensions;

    private bool m_IsGooglePlayStoreSelected;
    private bool m_IsSamsungAppsStoreSelected;
    private bool m_IsCloudMoolahStoreSelected;
    private string m_LastTransationID;
    private string m_LastReceipt;
    private string m_CloudMoolahUserName;
    private bool m_IsLoggedIn;
    private bool m_PurchaseInProgress;
    private Selectable m_InteractableSelectable;

    /// <summary>
    /// Each productName is both the product id registered in Awake and the id matched in
    /// ProcessPurchase. PressNonKakin's index selects from the controller's product collection, not
    /// from this array.
    /// </summary>
    public KakinItem[] nonKakinItemList;

    #region IStoreListener methods

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {

        // PressNonKakin and RestoreButtonClick read these fields, so they depend on initialization
        // having completed.
        m_Controller = controller;
        m_AppleExtensions = extensions.GetExtension<IAppleExtensions>();
        m_SamsungExtensions = extensions.GetExtension<ISamsungAppsExtensions>();
        m_MoolahExtensions = extensions.GetExtension<IMoolahExtension>();
        m_MicrosoftExtensions = extensions.GetExtension<IMicrosoftExtensions>();

        // Deferred purchases are only logged, by OnDeferred.
        m_AppleExtensions.RegisterPurchaseDeferredListener(OnDeferred);

        // Surely I can do a quick check at startup to see if any products are available to sell :)
        if (m_Controller.products.all.Length > 0)
        {
            m_SelectedItemIndex = 0;
        }

    }

    public void PressNonKakin(int selectNum)
    {
        // Presses are ignored while a purchase is open. The flag is set after the purchase is
        // started and is cleared only by the result callbacks.
        if (m_PurchaseInProgress == true)
        {
            return;
        }

        m_Controller.InitiatePurchase(m_Controller.products.all[selectNum]);
        m_PurchaseInProgress = true;
    }

    // called when we've purchased the item
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        // The in-progress flag is cleared before matching, so a purchase of an unlisted product
        // also unblocks further presses.
        m_LastTransationID = e.purchasedProduct.transactionID;
        m_LastReceipt = e.purchasedProduct.receipt;
        m_PurchaseInProgress = false;

        for(int i = 0;i< nonKakinItemList.Length;i++)
        {
            // The ordinal comparison needs an exact, case-sensitive match, and the break stops the
            // loop so only the first matching entry is counted.
            if (String.Equals(e.purchasedProduct.definition.id, nonKakinItemList[i].productName, StringComparison.Ordinal))
            {
                // The counter is incremented rather than set, so buying two listed items makes it
                // 2. Readers here only test it for zero versus nonzero.
                SavableSingleton<SaveData>.Instance.isKakinBoolInt += 1;
                SavableSingleton<SaveData>.Instance.Save();

                SoundManager.Instance.PlayLongSE(0);
                // The banner is hidden now only if an AdmobManager exists. Otherwise the saved
                // counter hides it the next time RequestBanner runs.
                if (FindObjectOfType<AdmobManager>() != null)
                {
                    FindObjectOfType<AdmobManager>().HideBanner();
                }

                break;
            }
        }


        // Complete tells Unity IAP the purchase is finished, so it is not delivered to
        // ProcessPurchase again.
        return PurchaseProcessingResult.Complete;
    }
    /// <summary>
    /// Called when an attempted purchase fails.
    /// </summary>
    public void OnPurchaseFailed(Product item, PurchaseFailureReason r)
    {
        m_PurchaseInProgress = false;
    }

    /// Called when Unity IAP encounters an unrecoverable initialization error.
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        switch (error)
        {
            case InitializationFailureReason.AppNotKnown:
                break;
            case InitializationFailureReason.PurchasingUnavailable:
                break;
            case InitializationFailureReason.NoProductsAvailable:
                break;
        }
    }


    #endregion

    public void Awake()
    {

        var module = StandardPurchasingModule.Instance();

        // Every product must be added to this builder before UnityPurchasing.Initialize, which
        // answers asynchronously through OnInitialized or OnInitializeFailed.
        var builder = ConfigurationBuilder.Instance(module);

        builder.Configure<IGooglePlayConfiguration>().SetPublicKey("YOUR_GOOGLE_PLAY_PUBLIC_KEY");
        m_IsGooglePlayStoreSelected = Application.platform == RuntimePlatform.Android && module.appStore == AppStore.GooglePlay;

        for (int i = 0;i<nonKakinItemList.Length;i++)
        {
            // Each item is registered as non-consumable. The Apple store id adds a fixed prefix to
            // productName, and other stores use productName itself.
            builder.AddProduct(nonKakinItemList[i].productName, ProductType.NonConsumable ,new IDs{
                {"com.ralbevia.superponi.kakin." + nonKakinItemList[i].productName, AppleAppStore.Name}
            });
        }

        UnityPurchasing.Initialize(this, builder);

    }


    // Restore purchases previously made by this customer. Some platforms automatically restore purchases, like Google. 
    // Apple currently requires explicit purchase restoration for IAP, conditionally displaying a password prompt.
    void OnTransactionsRestored(bool success)
    {
        // This does not branch on success: it sets restoreBoolInt to 1, saves, and hides the
        // restore button of the scene's TitleManager.
        Debug.Log("Transactions restored.");
        SavableSingleton<SaveData>.Instance.restoreBoolInt = 1;
        SavableSingleton<SaveData>.Instance.Save();

        FindObjectOfType<TitleManager>().restoreButton.SetActive(false);
    }

    void OnDeferred(Product item)
    {
        Debug.Log("Purchase deferred: " + item.definition.id);
    }

    /// <summary>
    /// Picks the restore route by store. The Moolah branch requires a login first, and the Samsung
    /// and Apple routes call OnTransactionsRestored back. The Windows route passes no callback, so
    /// the restore button stays visible there. Any other platform falls through to the Apple
    /// extension.
    /// </summary>
    public void RestoreButtonClick()
    {
        if (m_IsCloudMoolahStoreSelected)
        {
            if (m_IsLoggedIn == false)
            {
                Debug.LogError("CloudMoolah purchase restoration aborted. Login incomplete.");
                return;
            }

            m_MoolahExtensions.RestoreTransactionID((RestoreTransactionIDState restoreTransactionIDState) =>
            {
                Debug.Log("restoreTransactionIDState = " + restoreTransactionIDState.ToString());

                // Every state except RestoreFailed and NotKnown counts as success.
                bool success = restoreTransactionIDState != RestoreTransactionIDState.RestoreFailed
                    && restoreTransactionIDState != RestoreTransactionIDState.NotKnown;

                OnTransactionsRestored(success);
            });
        }
        else if (m_IsSamsungAppsStoreSelected)
        {
            m_SamsungExtensions.RestoreTransactions(OnTransactionsRestored);
        }
        else if (Application.platform == RuntimePlatform.WSAPlayerX86 || Application.platform == RuntimePlatform.WSAPlayerX64 || Application.platform == RuntimePlatform.WSAPlayerARM)
        {
            m_MicrosoftExtensions.RestoreTransactions();
        }
        else
        {
            m_AppleExtensions.RestoreTransactions(OnTransactionsRestored);
        }
    }

}
