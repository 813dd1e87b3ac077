/*
 * Extends the base request with a system-info hash under "systemInfoHash". GameLifeCycle passes
 * the SHA-256 digest it stored in GameInfo.Device.InfoHash.
 */
using UnityEngine;

using Pathfinding.Serialization.JsonFx;


public class InitializeGameRequest : BaseRequest
{
    private string systemInfoHash;
    
    public InitializeGameRequest(string lang, Game game, string deviceId, string systemInfoHash) 
        : base(lang, game, deviceId)
    {
        this.systemInfoHash = systemInfoHash;
    }

    [JsonName("systemInfoHash")]
    public string SystemInfoHash
    {
        get { return systemInfoHash; }

        set { systemInfoHash = value; }
    }
}
