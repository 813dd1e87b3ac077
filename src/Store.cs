/*
 * Game-facing purchase hub: a static singleton that exposes price labels and purchase events, and
 * grants items through the private DeliverItem. PurchaseItem completes a purchase only when the
 * DebugMode PlayerPrefs integer is 1, by passing the product identifier string to
 * OnPurchaseSucceeded. On success, OnPurchaseValidation is raised before delivery. Delivery then
 * updates progression and saves it, and if a revive is pending, the ReviveScreen on the HUD is
 * told. The private OnIAP handlers relay base-store style callbacks to Store's own public events.
 */
using System;
using UnityEngine;


public class Store : MonoBehaviour
{
	/// <summary>
	/// Shared instance, created on the first read of Instance under a double-checked lock.
	/// </summary>
	private static volatile Store instance;

	private static object syncLock = new object();

	private Store ()
	{

	}

	 //for inapp Billing
	public event Action<bool> OnPurchaseFailed;
	public event Action<IAPItem, bool, bool> OnPurchaseValidation;
	public event Action OnPurchaseRestoreFinished;
	public event Action OnPurchaseRestoreFailed;
	public event Action OnProductsReceived;

	public static Store Instance {
		get {
			if (instance == null) {
				lock (syncLock) {
					if (instance == null) {
						instance = new Store ();
					}
				}
			}
			return instance;
		}

	}


	/// <summary>
	/// Creates the shared instance if needed and runs its Setup.
	/// </summary>
	public static void Initialize ()
	{
		Store.Instance.Setup ();
	}

	public bool CanMakePayments {
		get {
			return false;
		}
	}

	public bool StoreReady {
		get {
			return false;
		}
			
	}

	/// <summary>
	/// Maps each listed product to a StoreItem that carries only a fixed Price label; every other
	/// field of the returned item stays null. Any other IAPType returns null, so callers must
	/// handle null.
	/// </summary>
	public StoreItem Item (IAPType productType)
	{

		switch (productType) {

			case IAPType.reclaim_01_core_multiplier:
				return new StoreItem { Price = "10元" };
			case IAPType.reclaim_01_headstart_pack:
				return new StoreItem { Price = "5元" };
			case IAPType.reclaim_01_score_x_pack:
				return new StoreItem { Price = "5元" };
			case IAPType.reclaim_01_shard_mini_pack:
				return new StoreItem { Price = "2元" };
			case IAPType.reclaim_01_shard_small_pack:
				return new StoreItem { Price = "5元" };
			case IAPType.reclaim_01_shard_standard_pack:
				return new StoreItem { Price = "10元" };
			case IAPType.reclaim_01_shard_large_pack:
				return new StoreItem { Price = "16元" };
			case IAPType.reclaim_01_shard_super_pack:
				return new StoreItem { Price = "20元" };
			case IAPType.reclaim_01_shard_maxi_pack:
				return new StoreItem { Price = "30元" };
			case IAPType.reclaim_gift1:
				return new StoreItem { Price = "1元" };
			case IAPType.reclaim_gift2:
				return new StoreItem { Price = "10元" };
		
			default:
				return null;
		}
	}

	public StoreItem MinShardPack (int quantity)
	{
		return null;
	}

	public bool ItemAvailable (IAPType productType)
	{
		return false;
	}

	public void RequestProductData ()
	{
	}

	/// <summary>
	/// The purchase completes only when PlayerPrefs holds DebugMode = 1; then the product id goes
	/// straight to OnPurchaseSucceeded. With any other value, the call returns without raising any
	/// event.
	/// </summary>
	public void PurchaseItem (string productId, int quantity)
	{
		if (PlayerPrefs.GetInt ("DebugMode", 0) == 1) {
			OnPurchaseSucceeded (productId);
		}
	}
	public void RestorePurchases ()
	{
	}

	/// <summary>
	/// These three handlers match the signatures of PlatformSpecificStore's OnIAPValidation,
	/// OnIAPFailed and OnProductsReceived events and pass their arguments unchanged to Store's own
	/// events.
	/// </summary>
	void OnIAPValidation (IAPItem iapItem, bool valid, bool serverError)
	{
		TriggerPurchaseValidation (iapItem, valid, serverError);
	}

	void OnIAPFailed (bool cancelled)
	{
		TriggerPurchaseFailed (cancelled);
	}

	void OnIAPProductsReceived ()
	{
		TriggerProductsReceived ();
	}

	void Setup ()
	{
	}

	void Clean ()
	{
	}

	/// <summary>
	/// Each Trigger method null-checks its event, because invoking an event with no subscribers
	/// throws NullReferenceException.
	/// </summary>
	void TriggerPurchaseFailed (bool cancelled)
	{
		if (OnPurchaseFailed != null) {
			OnPurchaseFailed (cancelled);
		}
	}

	void TriggerPurchaseValidation (IAPItem item, bool valid, bool serverError)
	{
		if (OnPurchaseValidation != null) {
			OnPurchaseValidation (item, valid, serverError);
		}
	}

	void TriggerPurchaseRestoreFinished ()
	{
		if (OnPurchaseRestoreFinished != null) {
			OnPurchaseRestoreFinished ();
		}
	}

	void TriggerPurchaseRestoreFailed ()
	{
		if (OnPurchaseRestoreFailed != null) {
			OnPurchaseRestoreFailed ();
		}
	}

    void TriggerProductsReceived()
    {
        if (OnProductsReceived != null)
        {
            OnProductsReceived();
        }
    }



    /// <summary>
    /// The string must equal an IAPType member name exactly, such as reclaim_gift1; otherwise
    /// Enum.Parse throws and nothing is delivered. Validation listeners are raised before
    /// DeliverItem, so they run before the progression changes are saved.
    /// </summary>
    public void OnPurchaseSucceeded(string item)
    {
        Debug.Log("Purchase succeeded.");
        IAPItem iapitem = new IAPItem();
        iapitem.Type = (IAPType)Enum.Parse(typeof(IAPType), item);
        TriggerPurchaseValidation(iapitem, true, false);
        DeliverItem(iapitem.Type);
        // Clearing _isGameing first makes the revive handoff run once per flagged purchase. An
        // active object with exactly this name must exist, or Find returns null.
        if (ReviveScreen._isGameing)
        {
            ReviveScreen._isGameing = false;
            ReviveScreen rs = (ReviveScreen)GameObject.Find("UI Root (2D)HUD").GetComponent(typeof(ReviveScreen));
            rs.PurchaseSucceed();
        }

    }

    public void OnPurchaseFaile(string item)
    {
        // Reacts only while ReviveScreen.isgameing is 1; this member is separate from _isGameing
        // and is not cleared here.
        if (ReviveScreen.isgameing == 1)
        {
            ReviveScreen rs = (ReviveScreen)GameObject.Find("UI Root (2D)HUD").GetComponent(typeof(ReviveScreen));
            rs.OnExtraResourcePurchaseCancelled();
        }
    }
    

    /// <summary>
    /// Grants one pack per call, whatever quantity was requested, then saves all progression. Each
    /// case records a payment with Umeng.GA.Pay, whose first argument matches the number in that
    /// product's Item price label. reclaim_01_score_x_pack is granted without a Pay call, and a
    /// type with no case changes nothing but is still saved.
    /// </summary>
    void DeliverItem(IAPType item)
    {
        switch (item)
        {
            case IAPType.reclaim_01_core_multiplier:
                PlayerProgressionKeeper.Instance.Progression.CoreDoublerUnlocked = true;
                Umeng.GA.Pay(10, Umeng.GA.PaySource.移动, 1);
                break;
            case IAPType.reclaim_01_shard_mini_pack:
                PlayerProgressionKeeper.Instance.AddToBankR3(GameData.Instance.StoreData.miniShardPackSize);
                Umeng.GA.Pay(2, Umeng.GA.PaySource.移动, 120);
                break;
            case IAPType.reclaim_01_shard_small_pack:
                PlayerProgressionKeeper.Instance.AddToBankR3(GameData.Instance.StoreData.smallShardPackSize);
                Umeng.GA.Pay(5, Umeng.GA.PaySource.移动, 350);
                break;
            case IAPType.reclaim_01_shard_standard_pack:
                Umeng.GA.Pay(10, Umeng.GA.PaySource.移动, 1000);
                PlayerProgressionKeeper.Instance.AddToBankR3(GameData.Instance.StoreData.standardShardPackSize);
                break;
            case IAPType.reclaim_01_shard_large_pack:
                Umeng.GA.Pay(16, Umeng.GA.PaySource.移动, 1800);
                PlayerProgressionKeeper.Instance.AddToBankR3(GameData.Instance.StoreData.largeShardPackSize);
                break;
            case IAPType.reclaim_01_shard_super_pack:
                Umeng.GA.Pay(20, Umeng.GA.PaySource.移动, 3500);
                PlayerProgressionKeeper.Instance.AddToBankR3(GameData.Instance.StoreData.superShardPackSize);
                break;
            case IAPType.reclaim_01_shard_maxi_pack:
                Umeng.GA.Pay(30, Umeng.GA.PaySource.移动, 12000);
                PlayerProgressionKeeper.Instance.AddToBankR3(GameData.Instance.StoreData.maxiShardPackSize);
                break;
            case IAPType.reclaim_01_headstart_pack:
                Umeng.GA.Pay(5, Umeng.GA.PaySource.移动, 25);
                PlayerProgressionKeeper.Instance.Progression.HeadstartAmount += GameData.Instance.StoreData.headstartPackSize;
                break;

            case IAPType.reclaim_gift1:
                Umeng.GA.Pay(1, Umeng.GA.PaySource.移动, 1);
                // gift1 adds a fifth of scoreMultiplierPackSize; if that field is an integer, the
                // division truncates, so 12 gives 2.
                PlayerProgressionKeeper.Instance.Progression.ScoreMultiplierIncreaseAmount +=
                          GameData.Instance.StoreData.scoreMultiplierPackSize/5;
                PlayerProgressionKeeper.Instance.AddToBankR3(100);
                PlayerProgressionKeeper.Instance.AddToBankR1(500);
                PlayerProgressionKeeper.Instance.Progression.GiftUnlocked1 = true;
                break;
            case IAPType.reclaim_gift2:
                Umeng.GA.Pay(10, Umeng.GA.PaySource.移动, 1);
                PlayerProgressionKeeper.Instance.Progression.ScoreMultiplierIncreaseAmount +=
                         GameData.Instance.StoreData.scoreMultiplierPackSize;
                PlayerProgressionKeeper.Instance.AddToBankR3(2000);
                PlayerProgressionKeeper.Instance.AddToBankR1(6000);
                // Score.R4 is read first, and its negation is passed before the 2. If AddToBankR4
                // adds its argument, a balance of 7 goes to 0 and then to 2.
                PlayerProgressionKeeper.Instance.AddToBankR4(-PlayerProgressionKeeper.Instance.Score.R4);

                PlayerProgressionKeeper.Instance.AddToBankR4(2);
                PlayerProgressionKeeper.Instance.Progression.GiftUnlocked2 = true;
                break;
            case IAPType.reclaim_01_score_x_pack:
                PlayerProgressionKeeper.Instance.Progression.ScoreMultiplierIncreaseAmount += GameData.Instance.StoreData.scoreMultiplierPackSize;
                break;
        }

        PlayerProgressionKeeper.Instance.SaveAll();
    }
}

	
/// <summary>
/// Price display record; only Price has a setter, so on items built by Store.Item every other
/// property stays null.
/// </summary>
public class StoreItem
{
	private string productId;
	private string title;
	private string type;
	private string description;
	private string price;
	private string currencyCode;
	private string currencySymbol;
	private string formattedPrice;

	public string ProductId {
		get {
			return productId;
		}
	}

	public string Title {
		get {
			return title;
		}
	}

	public string Type {
		get {
			return type;
		}
	}

	public string Description {
		get {
			return description;
		}
	}

	public string Price {
		get {
			return price;
		}
		set {
			price = value;
		}
	}

	public string CurrencyCode {
		get {
			return currencyCode;
		}
	}

	public string CurrencySymbol {
		get {
			return currencySymbol;
		}
	}

	public string FormattedPrice {
		get {
			return formattedPrice;
		}
	}
}
