/*
 * A BaseRequest that adds an IAPItem and a checksum string, serialized by JsonFx as "iapItem" and
 * "checksum" next to the base's language, game and device id.
 */
using Pathfinding.Serialization.JsonFx;

public class PurchaseValidationRequest : BaseRequest
{
	private IAPItem iapItem;
	private string checksum;

	public PurchaseValidationRequest(string lang, Game game, string deviceId, IAPItem iapItem, string checksum):base(lang, game, deviceId)
	{
		this.iapItem = iapItem;
		this.checksum = checksum;
	}

	[JsonName("iapItem")]
	public IAPItem IapItem { get { return iapItem; } set { iapItem = value; } }

	[JsonName("checksum")]
	public string Checksum { get { return checksum; } set { checksum = value; } }
}
