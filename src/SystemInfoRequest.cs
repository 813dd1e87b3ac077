/*
 * Extends the base request with the Device built at start-up, sent under the JSON key "device".
 */
using UnityEngine;

using Pathfinding.Serialization.JsonFx;


public class SystemInfoRequest : BaseRequest
{
    private Device device;
    
    public SystemInfoRequest(string lang, Game game, string deviceId, Device device) 
        : base(lang, game, deviceId)
    {
        this.device = device;
    }

    [JsonName("device")]
    public Device Device
    {
        get { return device; }

        set { device = value; }
    }
}
