/*
 * Runs the store tab. It shows one row per in-app product with its price, starts purchases and
 * restores, and answers store events with dialogs and sounds. OnEnable prepares the rows and
 * subscribes to five Store events, and OnDisable unsubscribes from them, so store callbacks reach
 * the menu only while it is enabled. Each row is a triple of button set, price label and button.
 * RefreshItemStatus, EnterPurchaseStatus and the per-type switches always change all three
 * together. The menuOn flag decides whether tab sounds play, and purchase results come back
 * through OnPurchaseValidation and OnPurchaseFailed, which redraw the affected rows.
 */
using UnityEngine;
using System;

public class ShopMenu : MonoBehaviour
{
    #region Local variables

    /// <summary>
    /// Scroll view that holds every product row. ScreenReady, BlackMarketTabClicked and
    /// PrepareContent each reset it and then nudge it by refreshTriggerPositionDiff.
    /// </summary>
    public UIScrollView blackMarketView;

    /// <summary>
    /// Shows the redirect messages when someone clicks a one-time product that is already unlocked.
    /// </summary>
    public DialogueWindow dialogueWindow;
    /// <summary>
    /// Shared status window for the store-not-ready, payments-disabled, in-progress and failure
    /// messages. OnPurchaseValidation and OnPurchaseRestoreFinished close it again.
    /// </summary>
    public DialogueWindow approvalWindow;

    /// <summary>
    /// Each product has a button set, a price label and a button. They are always passed together
    /// in this order, so one call updates the whole row.
    /// </summary>
    public GameObject Gift1ButtonSet;
    public UILabel Gift1Price;
    public GameObject Gift1kButton;

    public GameObject Gift2ButtonSet;
    public UILabel Gift2Price;
    public GameObject Gift2Button;

    public GameObject coreMultiplierButtonSet;
    public UILabel coreMultiplierPrice;
    public GameObject coreMultiplierButton;

    public GameObject miniShardPackButtonSet;
    public UILabel miniShardPackPrice;
    public GameObject miniShardPackButton;

    public GameObject smallShardPackButtonSet;
    public UILabel smallShardPackPrice;
    public GameObject smallShardPackButton;

    public GameObject standardShardPackButtonSet;
    public UILabel standardShardPackPrice;
    public GameObject standardShardPackButton;

    public GameObject largeShardPackButtonSet;
    public UILabel largeShardPackPrice;
    public GameObject largeShardPackButton;

    public GameObject superShardPackButtonSet;
    public UILabel superShardPackPrice;
    public GameObject superShardPackButton;

    public GameObject maxiShardPackButtonSet;
    public UILabel maxiShardPackPrice;
    public GameObject maxiShardPackButton;

    public GameObject headstartPackButtonSet;
    public UILabel headstartPackPrice;
    public GameObject headstartPackButton;

    public GameObject scoreXPackButtonSet;
    public UILabel scoreXPackPrice;
    public GameObject scoreXPackButton;

    /// <summary>
    /// Added to the scroll view's local y after a reset. For example, y = 0 becomes 0.001, a tiny
    /// move that is enough for NGUI to refresh the panel. Each call adds it to whatever y it finds,
    /// and z is forced to 0.
    /// </summary>
    public float refreshTriggerPositionDiff = 0.001f;

    UIScrollView startingView;

    /// <summary>
    /// Cached in Awake so that ScreenReady and ScreenInactive can check activeInHierarchy.
    /// </summary>
    private GameObject go;

    /// <summary>
    /// Captured in OnEnable and reused in OnDisable, so each handler is removed from the same
    /// instance it was added to.
    /// </summary>
    private Store store;

    /// <summary>
    /// False until the first OnEnable and again after OnReturnToMainMenu. While it is false,
    /// preparing the content and clicking the tab play no tab sound.
    /// </summary>
    private bool menuOn;

    #endregion

    #region MenuState functions

    private void Awake()
    {
        // Cache reference to the game object
        go = gameObject;
    }

    private void OnEnable()
    {
        // Runs before menuOn is set to true. On the first opening, or after OnReturnToMainMenu, no
        // tab sound plays. It plays only when the menu was already marked on.
        PrepareContent();

        menuOn = true;

        // The five handlers below stay attached only between OnEnable and OnDisable, so product,
        // purchase and restore results are ignored while the menu is disabled.
        store = Store.Instance;
        store.OnProductsReceived += OnProductsReceived;
        store.OnPurchaseFailed += OnPurchaseFailed;
        store.OnPurchaseValidation += OnPurchaseValidation;
        store.OnPurchaseRestoreFinished += OnPurchaseRestoreFinished;
        store.OnPurchaseRestoreFailed += OnPurchaseRestoreFailed;
    }

    private void OnDisable()
    {
        store.OnProductsReceived -= OnProductsReceived;
        store.OnPurchaseFailed -= OnPurchaseFailed;
        store.OnPurchaseValidation -= OnPurchaseValidation;
        store.OnPurchaseRestoreFinished -= OnPurchaseRestoreFinished;
        store.OnPurchaseRestoreFailed -= OnPurchaseRestoreFailed;
    }

    /// <summary>
    /// Only clears menuOn. Tab clicks stay silent until the next OnEnable sets it again.
    /// </summary>
    public void OnReturnToMainMenu()
    {
        menuOn = false;
    }
    #endregion

    #region General UIState functions

    /// <summary>
    /// Only the core multiplier row is redrawn here. This picks up a CoreDoublerUnlocked flag set
    /// since the last full refresh and switches that row to the already-purchased text.
    /// </summary>
    public void ScreenReady()
    {
        // The scroll reset only happens when the menu object is active in the hierarchy.
        if (go.activeInHierarchy)
        {
            // Reset position 
            blackMarketView.ResetPosition();
            // Move content slightly, this will trigger UIPanel NGUI event for refreshing UIScrollViews
            blackMarketView.transform.localPosition = new Vector3(blackMarketView.transform.localPosition.x, blackMarketView.transform.localPosition.y +
                refreshTriggerPositionDiff, 0f);
        }
        // We have to refresh item status unconditionally in this method since it is the last method fired in sequence when transitioning from the menu
        RefreshItemStatus(IAPType.reclaim_01_core_multiplier, coreMultiplierButtonSet, coreMultiplierPrice, coreMultiplierButton);
    }

    public void ScreenInactive()
    {
        if (go.activeInHierarchy)
        {
            
        }
    }
    #endregion

    #region General IAP functions

    // Prepare IAP items right after tab is clicked, should be placed in UIButtonMessages
    public void BlackMarketTabClicked()
    {
        // Reset position 
        blackMarketView.ResetPosition();
        // Move content slightly, this will trigger UIPanel NGUI event for refreshing UIScrollViews
        blackMarketView.transform.localPosition = new Vector3(blackMarketView.transform.localPosition.x, blackMarketView.transform.localPosition.y +
            refreshTriggerPositionDiff, 0f);
        // Rows are redrawn before the store checks, so they are current even when one of the
        // messages below then appears.
        RefreshIAPItems();    

        // inform player if the store is not ready or not available       
        if (!Store.Instance.StoreReady)
        {
            // The checks run in order: store not ready, then payments disabled, then the normal
            // tab sound. A click gives at most one message or sound.
            approvalWindow.Activate(UIUtility.NguiLocalize("blackmarket_menu_store_not_ready", UIUtility.LetterCase.Upper), null, null, null);
            // Asks the store for product data again. If it arrives while the menu is enabled,
            // OnProductsReceived redraws every row with the new prices.
            Store.Instance.RequestProductData();
            // Play feedbacks through Sound System if available
            if (SoundSystem.Instance != null && SoundSystem.Instance.SoundManager != null)
            {
                SoundSystem.Instance.SoundManager.PlaySound("Invalid", 1f);
            }
        }
        else if (!Store.Instance.CanMakePayments)
        {
            approvalWindow.Activate(UIUtility.NguiLocalize("blackmarket_menu_iap_disabled", UIUtility.LetterCase.Upper), null, null, null);
            // Play feedbacks through Sound System if available
            if (SoundSystem.Instance != null && SoundSystem.Instance.SoundManager != null)
            {
                SoundSystem.Instance.SoundManager.PlaySound("Invalid", 1f);
            }
        }
        else if (menuOn)
        {
            // Play feedbacks through Sound System if available
            if (SoundSystem.Instance != null && SoundSystem.Instance.SoundManager != null)
            {
                SoundSystem.Instance.SoundManager.PlaySound("MenuTab", 1f);
            }
        }
    }

    public void OnPurchaseGift1()
    {
        // The gift is bought only while GiftUnlocked1 is false. Once it is unlocked, the click
        // plays the invalid sound and opens the redirect dialog instead.
        if (!PlayerProgressionKeeper.Instance.Progression.GiftUnlocked1)
        {
           // This changes no row. Rows are redrawn only when Store events such as
           // OnPurchaseValidation or OnPurchaseFailed reach this menu.
           PluginManager.Purchase("gift1");
        }
        else
        {
            // Play feedback through Sound System if available
            if (SoundSystem.Instance != null && SoundSystem.Instance.SoundManager != null)
            {
                SoundSystem.Instance.SoundManager.PlaySound("Invalid", 1f);
            }

            dialogueWindow.Activate(UIUtility.NguiLocalize("redirect_to_gift", UIUtility.LetterCase.Upper), null, null, null);
        }
    }


    /// <summary>
    /// Same flow as OnPurchaseGift1, but checked against GiftUnlocked2.
    /// </summary>
    public void OnPurchaseGift2()
    {
        if (!PlayerProgressionKeeper.Instance.Progression.GiftUnlocked2)
        {
           PluginManager.Purchase("gift2");
        }
        else
        {
            // Play feedback through Sound System if available
            if (SoundSystem.Instance != null && SoundSystem.Instance.SoundManager != null)
            {
                SoundSystem.Instance.SoundManager.PlaySound("Invalid", 1f);
            }

            dialogueWindow.Activate(UIUtility.NguiLocalize("redirect_to_gift", UIUtility.LetterCase.Upper), null, null, null);
        }
    }
    
    /// <summary>
    /// Gated by CoreDoublerUnlocked, the same flag RefreshItemStatus uses to hide the core
    /// multiplier row and show the already-purchased text.
    /// </summary>
    public void OnPurchaseCoreDoublerClicked()
    {
        if (!PlayerProgressionKeeper.Instance.Progression.CoreDoublerUnlocked)
        {
            PluginManager.Purchase("double");
        }
        else
        {
            // Play feedback through Sound System if available
            if (SoundSystem.Instance != null && SoundSystem.Instance.SoundManager != null)
            {
                SoundSystem.Instance.SoundManager.PlaySound("Invalid", 1f);
            }

            dialogueWindow.Activate(UIUtility.NguiLocalize("redirect_to_double", UIUtility.LetterCase.Upper), null, null, null);
        }
    }

    /// <summary>
    /// The shard packs have no unlock check here, so every click passes its fixed product id
    /// straight to PluginManager.
    /// </summary>
    public void OnPurchaseMiniShardsClicked()
    {
        PluginManager.Purchase("pack2");
    }

    public void OnPurchaseSmallShardsClicked()
    {
        PluginManager.Purchase("pack5");
    }

    public void OnPurchaseStandartShardsClicked()
    {
        PluginManager.Purchase("pack10");
    }

    public void OnPurchaseLargeShardsClicked()
    {
        PluginManager.Purchase("pack16");
    }

    public void OnPurchaseSuperShardsClicked()
    {
        PluginManager.Purchase("pack20");
    }

    public void OnPurchaseMaxiShardsClicked()
    {
        PluginManager.Purchase("pack30");
    }

    /// <summary>
    /// Same checks as OnPurchaseGift1, but the dialog uses the redirect_to_shop key instead of
    /// redirect_to_gift.
    /// </summary>
    public void OnPurchasegift1Clicked()
    {
        if (!PlayerProgressionKeeper.Instance.Progression.GiftUnlocked1)
        {
            PluginManager.Purchase("gift1");
        }
        else
        {
            // Play feedback through Sound System if available
            if (SoundSystem.Instance != null && SoundSystem.Instance.SoundManager != null)
            {
                SoundSystem.Instance.SoundManager.PlaySound("Invalid", 1f);
            }

            dialogueWindow.Activate(UIUtility.NguiLocalize("redirect_to_shop", UIUtility.LetterCase.Upper), null, null, null);
        }
    }

    /// <summary>
    /// Same flow as OnPurchasegift1Clicked, checked against GiftUnlocked2.
    /// </summary>
    public void OnPurchasegift2Clicked()
    {
        if (!PlayerProgressionKeeper.Instance.Progression.GiftUnlocked2)
        {
            PluginManager.Purchase("gift2");
        }
        else
        {
            // Play feedback through Sound System if available
            if (SoundSystem.Instance != null && SoundSystem.Instance.SoundManager != null)
            {
                SoundSystem.Instance.SoundManager.PlaySound("Invalid", 1f);
            }

            dialogueWindow.Activate(UIUtility.NguiLocalize("redirect_to_shop", UIUtility.LetterCase.Upper), null, null, null);
        }
    }


    /// <summary>
    /// No unlock check, like the shard packs.
    /// </summary>
    public void OnPurchaseHeadstartPackClicked()
    {
        PluginManager.Purchase("pack40");
    }

    public void OnPurchaseScoreXPackClicked()
    {
        PluginManager.Purchase("X5");
    }

    /// <summary>
    /// The in-progress window is shown before the restore starts. OnPurchaseRestoreFinished then
    /// closes it, or OnPurchaseRestoreFailed replaces it with the failure text.
    /// </summary>
    public void OnRestorePurchasesClicked()
    {
        approvalWindow.Activate(UIUtility.NguiLocalize("blackmarket_menu_restore_in_progress", UIUtility.LetterCase.Upper), null, null, null);
        Store.Instance.RestorePurchases();
    }

    /// <summary>
    /// Only valid decides what is shown: either the approval window closes with the success sound,
    /// or the failure text appears with the invalid sound.
    /// </summary>
    private void OnPurchaseValidation(IAPItem iapItem, bool valid, bool serverError)
    {
        if (valid)
        {
            approvalWindow.Deactivate();
            // Play feedback through Sound System if available
            if (SoundSystem.Instance != null && SoundSystem.Instance.SoundManager != null)
            {
                SoundSystem.Instance.SoundManager.PlaySound("MenuHack", 1f);
            }
        }
        else
        {
            approvalWindow.Activate(UIUtility.NguiLocalize("blackmarket_menu_purchase_failed", UIUtility.LetterCase.Upper), null, null, null);
            // Play feedbacks through Sound System if available
            if (SoundSystem.Instance != null && SoundSystem.Instance.SoundManager != null)
            {
                SoundSystem.Instance.SoundManager.PlaySound("Invalid", 1f);
            }
        }

        
        // Update the states of product immediately after server validation
        if (iapItem != null)
        {
            // Only the row matching the item's type is redrawn. A null item leaves every row
            // unchanged.
            UpdateItemStatus(iapItem);
        }
    }

    /// <summary>
    /// Raised when product data arrives, for example after the RequestProductData call in
    /// BlackMarketTabClicked. It redraws all eleven rows.
    /// </summary>
    private void OnProductsReceived()
    {
        RefreshIAPItems();
    }

    /// <summary>
    /// The failure text replaces any in-progress message. Redrawing all rows also clears the
    /// purchasing text that EnterPurchaseStatus put on a row.
    /// </summary>
    private void OnPurchaseFailed(bool cancelled)
    {
        approvalWindow.Activate(UIUtility.NguiLocalize("blackmarket_menu_purchase_failed", UIUtility.LetterCase.Upper), null, null, null);
        RefreshIAPItems();
    }

    /// <summary>
    /// Closes the in-progress window opened by OnRestorePurchasesClicked. The rows are not redrawn
    /// here.
    /// </summary>
    private void OnPurchaseRestoreFinished()
    {
        approvalWindow.Deactivate();
    }

    private void OnPurchaseRestoreFailed()
    {
        approvalWindow.Activate(UIUtility.NguiLocalize("blackmarket_menu_restore_failed", UIUtility.LetterCase.Upper), null, null, null);
    }


    /// <summary>
    /// Called from OnEnable before menuOn is updated, so the sound check below sees the value left
    /// from the previous enable or from OnReturnToMainMenu.
    /// </summary>
    private void PrepareContent()
    {
        // Reset position 
        blackMarketView.ResetPosition();
        // Move content slightly, this will trigger UIPanel NGUI event for refreshing UIScrollViews
        blackMarketView.transform.localPosition = new Vector3(blackMarketView.transform.localPosition.x, blackMarketView.transform.localPosition.y +
            refreshTriggerPositionDiff, 0f);

        RefreshIAPItems();

        // Play feedback if menu is already on, basically if menu was not just started
        if (menuOn)
        {
            // Play feedback through Sound System if available
            if (SoundSystem.Instance != null && SoundSystem.Instance.SoundManager != null)
            {
                SoundSystem.Instance.SoundManager.PlaySound("MenuTab", 1f);
            }
        }

        RefreshIAPItems();
    }

    // Generally used to refresh IAP items after products are received and purchase failed etc.
    private void RefreshIAPItems()
    {
        // Eleven rows, each with its own triple. ScreenReady and UpdateItemStatus reuse the same
        // triples to redraw single rows.
        RefreshItemStatus(IAPType.reclaim_gift1, Gift1ButtonSet, Gift1Price, Gift1kButton);
        RefreshItemStatus(IAPType.reclaim_gift2, Gift2ButtonSet, Gift2Price, Gift2Button);
        RefreshItemStatus(IAPType.reclaim_01_core_multiplier, coreMultiplierButtonSet, coreMultiplierPrice, coreMultiplierButton);
        RefreshItemStatus(IAPType.reclaim_01_shard_mini_pack, miniShardPackButtonSet, miniShardPackPrice, miniShardPackButton);
        RefreshItemStatus(IAPType.reclaim_01_shard_small_pack, smallShardPackButtonSet, smallShardPackPrice, smallShardPackButton);
        RefreshItemStatus(IAPType.reclaim_01_shard_standard_pack, standardShardPackButtonSet, standardShardPackPrice, standardShardPackButton);
        RefreshItemStatus(IAPType.reclaim_01_shard_large_pack, largeShardPackButtonSet, largeShardPackPrice, largeShardPackButton);
        RefreshItemStatus(IAPType.reclaim_01_shard_super_pack, superShardPackButtonSet, superShardPackPrice, superShardPackButton);
        RefreshItemStatus(IAPType.reclaim_01_shard_maxi_pack, maxiShardPackButtonSet, maxiShardPackPrice, maxiShardPackButton);
        RefreshItemStatus(IAPType.reclaim_01_headstart_pack, headstartPackButtonSet, headstartPackPrice, headstartPackButton);
        RefreshItemStatus(IAPType.reclaim_01_score_x_pack, scoreXPackButtonSet, scoreXPackPrice, scoreXPackButton);
    }

    // Update Item status based on provided IAPItem objects received back from server after purchase attempt
    private void UpdateItemStatus(IAPItem item)
    {
        // Covers every type RefreshIAPItems handles except the two gifts and the headstart pack;
        // those and any other type leave the rows as they are, so their delivery that follows still
        // runs.
        switch (item.Type)
        {
            case IAPType.reclaim_01_core_multiplier:
                RefreshItemStatus(item.Type, coreMultiplierButtonSet, coreMultiplierPrice, coreMultiplierButton);
                break;
            case IAPType.reclaim_01_shard_mini_pack:
                RefreshItemStatus(item.Type, miniShardPackButtonSet, miniShardPackPrice, miniShardPackButton);
                break;
            case IAPType.reclaim_01_shard_small_pack:
                RefreshItemStatus(item.Type, smallShardPackButtonSet, smallShardPackPrice, smallShardPackButton);
                break;
            case IAPType.reclaim_01_shard_standard_pack:
                RefreshItemStatus(item.Type, standardShardPackButtonSet, standardShardPackPrice, standardShardPackButton);
                break;
            case IAPType.reclaim_01_shard_large_pack:
                RefreshItemStatus(item.Type, largeShardPackButtonSet, largeShardPackPrice, largeShardPackButton);
                break;
            case IAPType.reclaim_01_shard_super_pack:
                RefreshItemStatus(item.Type, superShardPackButtonSet, superShardPackPrice, superShardPackButton);
                break;
            case IAPType.reclaim_01_shard_maxi_pack:
                RefreshItemStatus(item.Type, maxiShardPackButtonSet, maxiShardPackPrice, maxiShardPackButton);
                break;
            case IAPType.reclaim_01_score_x_pack:
                RefreshItemStatus(IAPType.reclaim_01_score_x_pack, scoreXPackButtonSet, scoreXPackPrice, scoreXPackButton);
                break;
            default:
                break;
        }
    }

    // Check availability status and update related UI states
    private void RefreshItemStatus(IAPType type, GameObject buttonSet, UILabel price, GameObject button)
    {
        // Store entry for the type. Its Price string becomes the label text whenever the row is
        // visible.
        StoreItem item = Store.Instance.Item(type);

        // Check if the store is available and we actually have the related product
        bool available = true;
        bool hasProduct = true;

        bool isVisible = available && hasProduct;

        // Enable or disable GUI elements accordingly
        buttonSet.SetActive(isVisible);
        // The label is set in both cases. A hidden row shows the localized not-available text
        // rather than a stale price.
        price.text = isVisible ? item.Price : UIUtility.NguiLocalize("blackmarket_menu_store_item_not_available", UIUtility.LetterCase.Upper);
        button.SetActive(isVisible);

        // If the core multiplier was already purchased then player shouldn't be able to purchase it again
        if (type == IAPType.reclaim_01_core_multiplier && PlayerProgressionKeeper.Instance.Progression.CoreDoublerUnlocked)
        {
            // This runs after the general update, so for the core multiplier it overrides what was
            // just set. Once CoreDoublerUnlocked is true, a shown price becomes the
            // already-purchased text and both buttons are hidden.
            buttonSet.SetActive(false);
            price.text = UIUtility.NguiLocalize("blackmarket_menu_store_item_already_purchased", UIUtility.LetterCase.Upper);
            button.SetActive(false);
        }
    }
    #endregion

    #region General Purchase functions

    // Invoke by IAP manager when purchase is attempted, quantity is used to process multiple purchases of same item
    private void PurchaseItem(string productId, int quantity)
    {
        // The product id is turned into an IAPType through LanverenUtility.ParseEnum, and the
        // switch then picks that type's row.
        IAPType type = LanverenUtility.ParseEnum<IAPType>(productId);
        // Update related status and GUI elements for the item purchase item that is attempted       
        switch (type)
        {
            case IAPType.reclaim_01_core_multiplier:
                EnterPurchaseStatus(type, coreMultiplierButtonSet, coreMultiplierPrice, coreMultiplierButton);
                break;
            case IAPType.reclaim_01_shard_mini_pack:
                EnterPurchaseStatus(type, miniShardPackButtonSet, miniShardPackPrice, miniShardPackButton); 
                break;
            case IAPType.reclaim_01_shard_small_pack:
                EnterPurchaseStatus(type, smallShardPackButtonSet, smallShardPackPrice, smallShardPackButton);
                break;
            case IAPType.reclaim_01_shard_standard_pack:
                EnterPurchaseStatus(type, standardShardPackButtonSet, standardShardPackPrice, standardShardPackButton);
                break;
            case IAPType.reclaim_01_shard_large_pack:
                EnterPurchaseStatus(type, largeShardPackButtonSet, largeShardPackPrice, largeShardPackButton);
                break;
            case IAPType.reclaim_01_shard_super_pack:
                EnterPurchaseStatus(type, superShardPackButtonSet, superShardPackPrice, superShardPackButton);
                break;
            case IAPType.reclaim_01_shard_maxi_pack:
                EnterPurchaseStatus(type, maxiShardPackButtonSet, maxiShardPackPrice, maxiShardPackButton);
                break;
            case IAPType.reclaim_01_score_x_pack:
                EnterPurchaseStatus(type, scoreXPackButtonSet, scoreXPackPrice, scoreXPackButton);
                break;
            default:
                // Types with no row here, such as reclaim_gift1, reclaim_gift2 and
                // reclaim_01_headstart_pack, throw before the approval window opens and before
                // Store.PurchaseItem is called. No purchase starts for them.
                throw new ArgumentException("Matching iap type not found!");
        }

        // The order is: switch the row to its purchasing state, open the in-progress window, then
        // start the store purchase.
        approvalWindow.Activate(UIUtility.NguiLocalize("blackmarket_menu_purchase_in_progress", UIUtility.LetterCase.Upper), null, null, null);

        // quantity is passed through unchanged. This method does no check on it.
        Store.Instance.PurchaseItem(productId, quantity);
    }

    /// <summary>
    /// Hides the row's buttons and shows the purchasing text. The row stays like this until
    /// RefreshItemStatus runs for it, for example from OnPurchaseFailed or through
    /// UpdateItemStatus.
    /// </summary>
    private void EnterPurchaseStatus(IAPType type, GameObject buttonSet, UILabel price, GameObject button)
    {
        buttonSet.SetActive(false);
        price.text = UIUtility.NguiLocalize("blackmarket_menu_store_item_purchasing", UIUtility.LetterCase.Upper);
        button.SetActive(false);
    }
    #endregion
}
