/*
 * Response to the initialize call; it adds nothing to BaseResponse's Result.
 */
using UnityEngine;

using Pathfinding.Serialization.JsonFx;

public class InitializeGameResponse : BaseResponse
{
    public InitializeGameResponse() { }

    public InitializeGameResponse(Result result) : base(result) { }
}
