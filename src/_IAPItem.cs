/*
 * A purchase record holding product type and id, quantity, transaction id and receipt, purchase
 * time and developer payload, each serialized by JsonFx under a matching key. It is carried by the
 * purchase validation request and response. The five-argument constructor leaves purchaseTime at 0
 * and developerPayload null.
 */
using System;
using System.Text;
using Pathfinding.Serialization.JsonFx;

public class IAPItem
{
	private IAPType type;
	private string productId;
	private int quantity;
	private string txId;
	private string txReceipt;
	private long purchaseTime;
	private string developerPayload;

	public IAPItem ()
	{
		// left empty intentionally
	}

	public IAPItem(IAPType type, string productId, int quantity, string txId, string txReceipt)
	{
		this.type = type;
		this.productId = productId;
		this.quantity = quantity;
		this.txId = txId;
		this.txReceipt = txReceipt;
	}

	public IAPItem(IAPType type, string productId, int quantity, string txId, string txReceipt, long purchaseTime, string developerPayload)
	{
		this.type = type;
		this.productId = productId;
		this.quantity = quantity;
		this.txId = txId;
		this.txReceipt = txReceipt;
		this.purchaseTime = purchaseTime;
		this.developerPayload = developerPayload;
	}

	[JsonName("type")]
	public IAPType Type { get { return type; } set { type = value; } }

	[JsonName("productId")]
	public string ProductId { get { return productId; } set { productId = value; } }

	[JsonName("quantity")]
	public int Quantity { get { return quantity; } set { quantity = value; } }

	[JsonName("txId")]
	public string TxId { get { return txId; } set { txId = value; } }

	[JsonName("txReceipt")]
	public string TxReceipt { get { return txReceipt; } set { txReceipt = value; } }

	[JsonName("purchaseTime")]
	public long PurchaseTime { get { return purchaseTime; } set { purchaseTime = value; } }

	[JsonName("developerPayload")]
	public string DeveloperPayload { get { return developerPayload; } set { developerPayload = value; } }

	/// <summary>
	/// Joins type, product id, quantity and transaction id with no separators. Receipt, time and
	/// payload are left out, so items that differ only in those give the same string. A null
	/// productId or txId adds nothing.
	/// </summary>
	public string HashData()
	{
		StringBuilder sb = new StringBuilder();
		sb.Append(type.ToString()).Append(productId).Append(quantity).Append(txId);
		return sb.ToString();
	}
}
