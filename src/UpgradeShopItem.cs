/*
 * An Upgrade plus the Cost to buy it, read from each shop entry's "cost" key.
 */
using Pathfinding.Serialization.JsonFx;

using UnityEngine;

public class UpgradeShopItem : Upgrade
{
	private Cost cost;

	public UpgradeShopItem()
	{
		// empty on purpose
	}

	[JsonName("cost")]
	public Cost Cost { get { return cost; } set { cost = value; } }
}
