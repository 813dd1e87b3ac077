/*
 * A wrapper that JsonFx fills from an object whose "leaderboard" key holds the entries; GameData
 * deserializes it from its dummy leaderboard text on every access.
 */
using System.Collections.Generic;
using Pathfinding.Serialization.JsonFx;

public class LeaderboardWrapper
{
	private List<FbLeaderboardEntry> leaderboard;

	public LeaderboardWrapper()
	{
		// left empty intentionally
	}

	[JsonName("leaderboard")]
	public List<FbLeaderboardEntry> Leaderboard { get { return leaderboard; } set { leaderboard = value; } }
}
