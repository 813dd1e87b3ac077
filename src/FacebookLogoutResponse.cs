/*
 * Response for the Facebook logout call; carries only BaseResponse's result.
 */
using Pathfinding.Serialization.JsonFx;

public class FacebookLogoutResponse : BaseResponse {
	public FacebookLogoutResponse() : base() {}
    public FacebookLogoutResponse(Result result) : base(result) {}
}
