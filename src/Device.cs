/*
 * Describes a device as a JsonFx-serializable record, where each property is written under the
 * JSON key named in its JsonName attribute. HashData builds one string from the descriptive
 * fields, and InfoHash is a separate settable slot that the constructor leaves null.
 */
using UnityEngine;
using Pathfinding.Serialization.JsonFx;
using System.Text;

public class Device
{
    private string deviceId;
    private DeviceType type;
    private string model;
    private string operatingSystem;
    private int memorySize;
    private int graphicsMemorySize;
    private string name;
    private string infoHash;

    /// <summary>
    /// Sets every field except infoHash, which stays null until InfoHash is assigned.
    /// </summary>
    public Device(string deviceId, DeviceType deviceType, string model, string operatingSystem, int memorySize, int graphicsMemorySize, string name)
    {
        this.deviceId = deviceId;
        this.type = deviceType;
        this.model = model;
        this.operatingSystem = operatingSystem;
        this.memorySize = memorySize;
        this.graphicsMemorySize = graphicsMemorySize;
        this.name = name;
    }

    [JsonName("deviceId")]
    public string DeviceId
    {
        get
        {
            return deviceId;
        }

        set
        {
            deviceId = value;
        }
    }

    [JsonName("type")]
    public DeviceType Type
    {
        get
        {
            return type;
        }

        set
        {
            type = value;
        }
    }

    [JsonName("model")]
    public string Model
    {
        get
        {
            return model;
        }

        set
        {
            model = value;
        }
    }

    [JsonName("operatingSystem")]
    public string OperatingSystem
    {
        get
        {
            return operatingSystem;
        }

        set
        {
            operatingSystem = value;
        }
    }

    [JsonName("memorySize")]
    public int MemorySize
    {
        get
        {
            return memorySize;
        }

        set
        {
            memorySize = value;
        }
    }

    [JsonName("graphicsMemorySize")]
    public int GraphicsMemorySize
    {
        get
        {
            return graphicsMemorySize;
        }

        set
        {
            graphicsMemorySize = value;
        }
    }

    [JsonName("name")]
    public string Name
    {
        get
        {
            return name;
        }

        set
        {
            name = value;
        }
    }

    [JsonName("infoHash")]
    public string InfoHash
    {
        get
        {
            return infoHash;
        }

        set
        {
            infoHash = value;
        }
    }

    /// <summary>
    /// Appends fields back to back with no separators, in the order id, type name, model, operating
    /// system, memory, graphics memory, name; InfoHash is not part of it. A null model, operating
    /// system or name becomes empty text, and StringBuilder.Append also adds nothing for a null
    /// deviceId. For example, id "d1", model null, system "OS", memory 2048, graphics 512 and name
    /// "N" give "d1", then the type's name, then "OS2048512N".
    /// </summary>
    public string HashData
    {
        get
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(deviceId).Append(type.ToString()).Append(FormatUtility.ReturnEmptyStringIfNull(model)).Append(FormatUtility.ReturnEmptyStringIfNull(operatingSystem))
                .Append(memorySize).Append(graphicsMemorySize).Append(FormatUtility.ReturnEmptyStringIfNull(name));
            return sb.ToString();
        }
    }
}
