/*
 * A BaseResponse carrying an IAPItem and a verification string. JsonFx can use the empty
 * constructor and then fill the properties; the other constructor also passes a Result to the
 * base.
 */
using Pathfinding.Serialization.JsonFx;

public class PurchaseValidationResponse : BaseResponse
{
	private IAPItem iapItem;
	private string verification;

	public PurchaseValidationResponse ()
	{
		// left empty intentionally
	}

	public PurchaseValidationResponse(Result result, IAPItem item, string verification):base(result)
	{
		iapItem = item;
		this.verification = verification;
	}

	[JsonName("iapItem")]
	public IAPItem IapItem { get { return iapItem; } set { iapItem = value; } }

	[JsonName("verification")]
	public string Verification { get { return verification; } set { verification = value; } }
}
