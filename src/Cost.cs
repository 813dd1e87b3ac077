/*
 * A price, made of a resource kind and an amount, that JsonFx reads and writes under the keys
 * "type" and "amount".
 */
using System;
using Pathfinding.Serialization.JsonFx;

[Serializable]
public class Cost
{
	public enum CostType
	{
		Core,
		Shard,
		Currency
	}

	public CostType type;
	public int amount;

	public Cost()
	{
		// empty on purpose
	}

	[JsonName("type")]
	public CostType Type { get { return type; } set { type = value; } }

	[JsonName("amount")]
	public int Amount { get { return amount; } set { amount = value; } }
}
