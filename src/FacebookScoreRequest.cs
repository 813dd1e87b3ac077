/*
 * Request body for posting a Facebook score: the base language, game and device fields plus a
 * score and its checksum, serialized under the JsonName keys.
 */
using Pathfinding.Serialization.JsonFx;

public class FacebookScoreRequest : BaseRequest {
	
	private FbScore score;
	private string checksum;
	
	public FacebookScoreRequest(string lang, Game game, string deviceId, FbScore score, 
            string checksum) : base(lang, game, deviceId) {
		this.score = score;
        this.checksum = checksum;    
    }

    [JsonName("score")]
    public FbScore Score { get { return score; } set { score = value; } }
    [JsonName("checksum")]
    public string Checksum { get { return checksum; } set { checksum = value; } }
}
