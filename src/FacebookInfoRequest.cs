/*
 * Request body for the Facebook info call: besides the base language, game and device fields it
 * carries the user, score, friends list and a checksum, each serialized under its JsonName key.
 */
using Pathfinding.Serialization.JsonFx;

public class FacebookInfoRequest : BaseRequest {

    private FbUser me;
	private FbScore score;
	private FbFriends friends;
	/// <summary>
	/// Passed in already computed; this class neither derives nor checks it.
	/// </summary>
	private string checksum;
	
	public FacebookInfoRequest(string lang, Game game, string deviceId, FbUser me, FbScore score, 
            FbFriends friends, string checksum) : base(lang, game, deviceId) { 
        this.me = me;
		this.score = score;
		this.friends = friends;
        this.checksum = checksum;
	}
    
    [JsonName("me")]
    public FbUser Me { get { return me; } set { me = value; } }
    [JsonName("score")]
    public FbScore Score { get { return score; } set { score = value; } }
    [JsonName("friends")]
    public FbFriends Friends { get { return friends; } set { friends = value; } }
    [JsonName("checksum")]
    public string Checksum { get { return checksum; } set { checksum = value; } }
}
