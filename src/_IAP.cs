/*
 * A store whose overrides do nothing: no server request, product query or purchase takes place,
 * and ItemAvailable reports every product as unavailable. It also declares events for restore
 * finishing or failing.
 */
using System;
using UnityEngine;

public class IAP : PlatformSpecificStore
{
	#region overrides
	protected override void MakeServerRequest()
	{
	}

	protected override void OnResponseReceived(bool success, System.Object response)
	{
	}

	public override void RequestProductData()
	{
	}

	public override void PurchaseItem(string productId, int quantity)
	{
	}

	public override bool ItemAvailable(IAPType productType)
	{
		return false;
	}
	#endregion

	#region events

	public event Action OnIAPRestoreFinished;

	//event triggered if IAP was not restore successfull
	public event Action OnIAPRestoreFailed;
	#endregion
}
