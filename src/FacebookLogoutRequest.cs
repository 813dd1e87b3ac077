/*
 * Request body for Facebook logout, adding only the user id, which is serialized under the JSON
 * key userId.
 */
using Pathfinding.Serialization.JsonFx;

public class FacebookLogoutRequest : BaseRequest {

	private string userId;
		
	public FacebookLogoutRequest(string lang, Game game, string deviceId, string userId) : base(lang, game, deviceId) {
        this.userId = userId;
    }
    
    [JsonName("userId")]
    public string UserId { get { return userId; } set { userId = value; } }

}
