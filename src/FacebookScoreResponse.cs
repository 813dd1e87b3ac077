/*
 * Response to a score post, carrying the result plus the Facebook leaderboard list, which is read
 * and written under the JSON key fbLeaderboard.
 */
using System.Collections.Generic;
using Pathfinding.Serialization.JsonFx;

public class FacebookScoreResponse : BaseResponse {
    private List<FbLeaderboardEntry> fbLeaderboard;

    /// <summary>
    /// The parameterless constructor leaves the leaderboard null.
    /// </summary>
    public FacebookScoreResponse() : base() {}
    
    public FacebookScoreResponse(Result result, List<FbLeaderboardEntry> fbLeaderboard) : base(result) {
        this.fbLeaderboard = fbLeaderboard;
    }

    [JsonName("fbLeaderboard")]    
    public List<FbLeaderboardEntry> FbLeaderboard { get { return fbLeaderboard; } set { fbLeaderboard = value; } }
}
