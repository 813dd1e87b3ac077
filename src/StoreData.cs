/*
 * Inspector-editable pack sizes: shard packs from 120 up to 12000, plus counts for Headstart and
 * score multiplier packs.
 */
using System;
using Pathfinding.Serialization.JsonFx;

[Serializable]
public class StoreData
{
	public int miniShardPackSize = 120;
	public int smallShardPackSize = 350;
	public int standardShardPackSize = 1000;
	public int largeShardPackSize = 1800;
	public int superShardPackSize = 3500;
	public int maxiShardPackSize = 12000;
	public int headstartPackSize = 4;
	public int scoreMultiplierPackSize = 4;
}
