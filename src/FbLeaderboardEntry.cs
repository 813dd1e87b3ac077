/*
 * Adds an integer score and a RankingChange value, keyed "score" and "change", to the id and name
 * it inherits from FbFriend.
 */
using Pathfinding.Serialization.JsonFx;

public class FbLeaderboardEntry : FbFriend
{
    private int score;
    private RankingChange change;

    [JsonName("score")]
    public int Score
    {
        get { return score; }
        set { score = value; }
    }

    [JsonName("change")]
    public RankingChange Change
    {
        get { return change; }
        set { change = value; }
    }

}
