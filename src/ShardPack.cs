/*
 * A fixed pairing of a store product type with the number of shards it grants; GameData builds one
 * for each pack size in StoreData.
 */
using System;
using Pathfinding.Serialization.JsonFx;

public class ShardPack
{
	public ShardPack(IAPType type, int quantity)
	{
		this.type = type;
		this.quantity = quantity;
	}

	public IAPType Type { get { return type; } }
	public int Quantity { get { return quantity; } }

	private IAPType type;
	private int quantity;
}
