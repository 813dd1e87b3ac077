/*
 * Response to the system-info call; it adds nothing to BaseResponse.
 */
using UnityEngine;

using Pathfinding.Serialization.JsonFx;

public class SystemInfoResponse : BaseResponse
{
    public SystemInfoResponse() { }
    
    public SystemInfoResponse(Result result) : base(result) { }
}
