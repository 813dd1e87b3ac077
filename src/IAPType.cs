/// <summary>
/// Purchase item identifiers numbered zero to ten in declaration order; the two gift entries come
/// last.
/// </summary>
public enum IAPType
{
	reclaim_01_core_multiplier,
	reclaim_01_shard_mini_pack,
	reclaim_01_shard_small_pack,
	reclaim_01_shard_standard_pack,
	reclaim_01_shard_large_pack,
	reclaim_01_shard_super_pack,
	reclaim_01_shard_maxi_pack,
	reclaim_01_headstart_pack,
	reclaim_01_score_x_pack,
	reclaim_gift1,
	reclaim_gift2
}
