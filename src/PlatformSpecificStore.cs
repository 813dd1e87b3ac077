/*
 * Base for platform store back ends: a subclass fetches products, starts purchases and reports
 * availability through the three abstract methods, and sets the protected canMakePayments and
 * storeReady flags that the read-only properties expose. It reports outcomes by calling the
 * protected Trigger helpers, which raise the public events for listeners. It grants a bought item
 * by calling DeliverItem, which changes player progression and then saves it. Both flags start
 * false, so both properties read false until a subclass changes them.
 */
using System;

public abstract class PlatformSpecificStore : BaseService
{

	public string[] productIdentifiers;
	public bool autoConfirmTransactions;

	protected string requestMapping;
	protected bool canMakePayments = false;
	protected bool storeReady = false;

	public event Action<bool> OnIAPFailed;
	public event Action<IAPItem, bool, bool> OnIAPValidation;
	public event Action OnProductsReceived;

	public bool CanMakePayments {
		get {
			return canMakePayments;
		}
	}

	public bool StoreReady {
		get {
			return storeReady;
		}
	}

	public abstract void RequestProductData();
	public abstract void PurchaseItem(string productId, int quantity);
	public abstract bool ItemAvailable(IAPType productType);


	/// <summary>
	/// C# lets only the declaring class raise its events, so subclasses go through these helpers.
	/// Each helper checks for null first, because invoking an event with no subscribers throws
	/// NullReferenceException.
	/// </summary>
	protected void TriggerIAPFailed(bool cancelled)
	{
		if (OnIAPFailed != null) {
			OnIAPFailed(cancelled);
		}
	}

	protected void TriggerIAPValidation(IAPItem item, bool valid, bool serverError)
	{
		if (OnIAPValidation != null) {
			OnIAPValidation(item, valid, serverError);
		}
	}

	protected void TriggerProductsReceived()
	{
		if (OnProductsReceived != null) {
			OnProductsReceived();
		}
	}

    /// <summary>
    /// Shard packs scale by item.Quantity: with a quantity of 3 and a standard pack size of 100,
    /// 300 is added. The core multiplier, headstart and score packs ignore Quantity and apply one
    /// pack. A type with no case changes nothing, yet SaveAll still runs.
    /// </summary>
    protected void DeliverItem(IAPItem item)
    {
	    switch (item.Type)
        {
            case IAPType.reclaim_01_core_multiplier:
                PlayerProgressionKeeper.Instance.Progression.CoreDoublerUnlocked = true;
                break;
            case IAPType.reclaim_01_shard_mini_pack:
				PlayerProgressionKeeper.Instance.AddToBankR3(GameData.Instance.StoreData.miniShardPackSize * item.Quantity);
                break;
            case IAPType.reclaim_01_shard_small_pack:
				PlayerProgressionKeeper.Instance.AddToBankR3(GameData.Instance.StoreData.smallShardPackSize * item.Quantity);
                break;
            case IAPType.reclaim_01_shard_standard_pack:
				PlayerProgressionKeeper.Instance.AddToBankR3(GameData.Instance.StoreData.standardShardPackSize * item.Quantity);
                break;
            case IAPType.reclaim_01_shard_large_pack:
				PlayerProgressionKeeper.Instance.AddToBankR3(GameData.Instance.StoreData.largeShardPackSize * item.Quantity);
                break;
            case IAPType.reclaim_01_shard_super_pack:
				PlayerProgressionKeeper.Instance.AddToBankR3(GameData.Instance.StoreData.superShardPackSize * item.Quantity);
                break;
            case IAPType.reclaim_01_shard_maxi_pack:
				PlayerProgressionKeeper.Instance.AddToBankR3(GameData.Instance.StoreData.maxiShardPackSize * item.Quantity);
                break;
            case IAPType.reclaim_01_headstart_pack:
                PlayerProgressionKeeper.Instance.Progression.HeadstartAmount += GameData.Instance.StoreData.headstartPackSize;
                break;
            case IAPType.reclaim_01_score_x_pack:
                PlayerProgressionKeeper.Instance.Progression.ScoreMultiplierIncreaseAmount += GameData.Instance.StoreData.scoreMultiplierPackSize;
                break;
        }

        PlayerProgressionKeeper.Instance.SaveAll();
    }
	
}
