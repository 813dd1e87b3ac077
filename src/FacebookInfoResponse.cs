/*
 * Response for the Facebook info call; adds nothing to BaseResponse's result.
 */
using Pathfinding.Serialization.JsonFx;

public class FacebookInfoResponse : BaseResponse {
	public FacebookInfoResponse() : base() {}
    public FacebookInfoResponse(Result result) : base(result) {}
}
