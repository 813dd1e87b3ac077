// Stand-in for the game's server. The game reaches it through AppInfo.ServerUrl; it listens on 127.0.0.1
// and answers the paths the game calls:
//   POST /m/pub/system/initialize   REQUIRES_SYS_INFO until the device has sent its system info with the same
//                                   hash as the request's systemInfoHash, SUCCESS after
//   POST /m/pub/system/systemInfo   stores the device record, SUCCESS
//   POST /m/pub/dev/upgrades        the test data (upgrade shop and player progression) it keeps, SUCCESS;
//                                   USER_NOT_FOUND for a device that has not sent its system info
// Bodies are JSON with the keys of the game's *Request/*Response classes. The Facebook paths
// (/m/pub/social/...) are not served: this build never signs a Facebook user in.
//
// Usage: GameServer [port] [dataDir] [upgradeShop]
//   port         first argument, else env GAME_SERVER_PORT, else 8787 (the port in AppInfo.ServerUrl)
//   dataDir      second argument, else env GAME_SERVER_DATA, else ./.serverdata
//   upgradeShop  third argument, else UpgradeShop.json beside the program (the csproj copies it from src/Resources/)
// Stored in dataDir: devices.json (device records by deviceId) and upgrades.json (the test data; seeded on
// the first run from upgradeShop; a tester may edit it).

using System.Net;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

/// <summary>The game's BaseStatus codes this server answers with.</summary>
enum Status
{
    SUCCESS = 0,
    USER_NOT_FOUND = 5,
    REQUIRES_SYS_INFO = 7,
    UNKNOWN_ERROR = 99
}

class GameRef
{
    [JsonProperty("gameId")] public string GameId;
    [JsonProperty("platform")] public string Platform;
    [JsonProperty("version")] public string Version;
}

class DeviceInfo
{
    [JsonProperty("deviceId")] public string DeviceId;
    [JsonProperty("type")] public string Type;
    [JsonProperty("model")] public string Model;
    [JsonProperty("operatingSystem")] public string OperatingSystem;
    [JsonProperty("memorySize")] public int MemorySize;
    [JsonProperty("graphicsMemorySize")] public int GraphicsMemorySize;
    [JsonProperty("name")] public string Name;
    [JsonProperty("infoHash")] public string InfoHash;
}

/// <summary>Any request: the common fields plus those of initialize (systemInfoHash) and systemInfo (device).</summary>
class Request
{
    [JsonProperty("lang")] public string Lang;
    [JsonProperty("game")] public GameRef Game;
    [JsonProperty("deviceId")] public string DeviceId;
    [JsonProperty("systemInfoHash")] public string SystemInfoHash;
    [JsonProperty("device")] public DeviceInfo Device;
}

class Result
{
    [JsonProperty("code")] public int Code;
    [JsonProperty("message")] public string Message;
    [JsonProperty("detail")] public string Detail;
}

class Response
{
    [JsonProperty("result")] public Result Result;
    [JsonProperty("validationErrors")] public Dictionary<string, string> ValidationErrors = new Dictionary<string, string>();
    [JsonProperty("upgradeShop", NullValueHandling = NullValueHandling.Ignore)] public JObject UpgradeShop;
    [JsonProperty("playerProgression", NullValueHandling = NullValueHandling.Ignore)] public JObject PlayerProgression;
}

class DeviceRecord
{
    [JsonProperty("lang")] public string Lang;
    [JsonProperty("game")] public GameRef Game;
    [JsonProperty("device")] public DeviceInfo Device;
    [JsonProperty("updated")] public DateTime Updated;
}

class UpgradeData
{
    [JsonProperty("upgradeShop")] public JObject UpgradeShop;
    [JsonProperty("playerProgression")] public JObject PlayerProgression;
}

static class Program
{
    const int DefaultPort = 8787;

    static string devicesPath;
    static string upgradesPath;
    static Dictionary<string, DeviceRecord> devices;
    static UpgradeData upgrades;

    static int Main(string[] args)
    {
        string portText = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("GAME_SERVER_PORT");
        int port = string.IsNullOrEmpty(portText) ? DefaultPort : int.Parse(portText);
        string dataDir = args.Length > 1 ? args[1] : Environment.GetEnvironmentVariable("GAME_SERVER_DATA");
        dataDir = Path.GetFullPath(string.IsNullOrEmpty(dataDir) ? ".serverdata" : dataDir);

        Directory.CreateDirectory(dataDir);
        devicesPath = Path.Combine(dataDir, "devices.json");
        upgradesPath = Path.Combine(dataDir, "upgrades.json");
        devices = File.Exists(devicesPath)
            ? JsonConvert.DeserializeObject<Dictionary<string, DeviceRecord>>(File.ReadAllText(devicesPath))
            : new Dictionary<string, DeviceRecord>();
        upgrades = LoadUpgrades(args.Length > 2 ? args[2] : Path.Combine(AppContext.BaseDirectory, "UpgradeShop.json"));

        HttpListener listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        Console.WriteLine("Game server stand-in on http://127.0.0.1:" + port + ", data in " + dataDir + ", " + devices.Count + " device(s) known");

        while (true)
        {
            HttpListenerContext context = listener.GetContext();
            try
            {
                Serve(context);
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e.Message);
            }
        }
    }

    static void Serve(HttpListenerContext context)
    {
        string path = context.Request.Url.AbsolutePath;
        if (path != "/m/pub/system/initialize" && path != "/m/pub/system/systemInfo" && path != "/m/pub/dev/upgrades")
        {
            Console.WriteLine(context.Request.HttpMethod + " " + path + " -> 404 (not served)");
            Reply(context, 404, null);
            return;
        }

        string body;
        using (StreamReader reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
        {
            body = reader.ReadToEnd();
        }

        Response response;
        try
        {
            response = Answer(path, body);
        }
        catch (Exception e)
        {
            Console.WriteLine("POST " + path + " failed: " + e);
            response = Reply(Status.UNKNOWN_ERROR, e.Message);
        }

        int httpStatus;
        switch ((Status)response.Result.Code)
        {
            case Status.SUCCESS:
            case Status.REQUIRES_SYS_INFO: httpStatus = 200; break;
            case Status.USER_NOT_FOUND: httpStatus = 404; break;
            default: httpStatus = 500; break;
        }
        Reply(context, httpStatus, JsonConvert.SerializeObject(response));
    }

    /// <summary>Computes the answer from the request and what is stored, and logs the request.</summary>
    static Response Answer(string path, string body)
    {
        Request request = JsonConvert.DeserializeObject<Request>(body);
        string line = "POST " + path + Describe(request);
        Response response;
        if (path == "/m/pub/system/initialize")
        {
            DeviceRecord record;
            if (!devices.TryGetValue(request.DeviceId, out record))
            {
                response = Reply(Status.REQUIRES_SYS_INFO, "No system info is stored for this device.");
            }
            else if (record.Device.InfoHash != request.SystemInfoHash)
            {
                response = Reply(Status.REQUIRES_SYS_INFO, "The stored system info has another hash.");
            }
            else
            {
                response = Reply(Status.SUCCESS, "Initialized.");
            }
        }
        else if (path == "/m/pub/system/systemInfo")
        {
            devices[request.DeviceId] = new DeviceRecord { Lang = request.Lang, Game = request.Game, Device = request.Device, Updated = DateTime.UtcNow };
            File.WriteAllText(devicesPath, JsonConvert.SerializeObject(devices, Formatting.Indented));
            response = Reply(Status.SUCCESS, "System info stored.");
        }
        else if (!devices.ContainsKey(request.DeviceId))
        {
            response = Reply(Status.USER_NOT_FOUND, "No system info is stored for this device.");
        }
        else
        {
            response = Reply(Status.SUCCESS, "Test data.");
            response.UpgradeShop = upgrades.UpgradeShop;
            response.PlayerProgression = upgrades.PlayerProgression;
        }

        Console.WriteLine(line + " -> " + (Status)response.Result.Code);
        return response;
    }

    static string Describe(Request request)
    {
        if (request == null)
        {
            return " (empty)";
        }
        StringBuilder sb = new StringBuilder();
        sb.Append(" deviceId=").Append(request.DeviceId).Append(" lang=").Append(request.Lang);
        if (request.Game != null)
        {
            sb.Append(" game=").Append(request.Game.GameId).Append('/').Append(request.Game.Platform).Append('/').Append(request.Game.Version);
        }
        if (request.SystemInfoHash != null)
        {
            sb.Append(" systemInfoHash=").Append(request.SystemInfoHash);
        }
        DeviceInfo d = request.Device;
        if (d != null)
        {
            sb.Append(" device={type=").Append(d.Type).Append(" model=").Append(d.Model).Append(" os=").Append(d.OperatingSystem)
                .Append(" memory=").Append(d.MemorySize).Append(" graphicsMemory=").Append(d.GraphicsMemorySize)
                .Append(" name=").Append(d.Name).Append(" infoHash=").Append(d.InfoHash).Append('}');
        }
        return sb.ToString();
    }

    static Response Reply(Status status, string detail)
    {
        return new Response { Result = new Result { Code = (int)status, Message = status.ToString(), Detail = detail } };
    }

    static void Reply(HttpListenerContext context, int httpStatus, string json)
    {
        context.Response.StatusCode = httpStatus;
        if (json != null)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(json);
            context.Response.ContentType = "application/json; charset=utf-8";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
        }
        context.Response.Close();
    }

    /// <summary>upgrades.json when it exists; else the shop from the seed file with a fresh player progression, written to upgrades.json.</summary>
    static UpgradeData LoadUpgrades(string seed)
    {
        if (File.Exists(upgradesPath))
        {
            return JsonConvert.DeserializeObject<UpgradeData>(File.ReadAllText(upgradesPath));
        }

        UpgradeData data = new UpgradeData { PlayerProgression = FreshProgression(), UpgradeShop = JObject.Parse(File.ReadAllText(seed)) };
        File.WriteAllText(upgradesPath, JsonConvert.SerializeObject(data, Formatting.Indented));
        Console.WriteLine("Test data seeded from " + seed + " into " + upgradesPath);
        return data;
    }

    /// <summary>A new player's progression: every upgrade at level 0, multiplier 1, nothing unlocked.</summary>
    static JObject FreshProgression()
    {
        JObject p = new JObject
        {
            ["hash"] = "",
            ["heavyGunshipUnlocked"] = false,
            ["coreDoublerUnlocked"] = false,
            ["giftUnlocked1"] = false,
            ["giftUnlocked2"] = false,
            ["unlockedBosses"] = new JArray(),
            ["fbLoginRewarded"] = false,
            ["multiplier"] = 1,
            ["scoreMultiplierIncreaseAmount"] = 0,
            ["headstartAmount"] = 0
        };
        string[,] upgradesByKey =
        {
            { "lightGunshipMaxHull", "Light_Gunship_Max_Hull" }, { "lightGunshipMaxShield", "Light_Gunship_Max_Shield" },
            { "lightGunshipShieldRegeneration", "Light_Gunship_Shield_Reg" }, { "lightGunshipAttackRate", "Light_Gunship_Attack_Rate" },
            { "heavyGunshipMaxHull", "Heavy_Gunship_Max_Hull" }, { "heavyGunshipMaxShield", "Heavy_Gunship_Max_Shield" },
            { "heavyGunshipShieldRegeneration", "Heavy_Gunship_Shield_Reg" }, { "heavyGunshipAttackRate", "Heavy_Gunship_Attack_Rate" },
            { "gatlingDamage", "Gatling_Damage" }, { "gatlingRoF", "Gatling_RoF" }, { "gatlingBlitzChance", "Gatling_Blitz_Chance" },
            { "pounderDamage", "Pounder_Damage" }, { "pounderRoF", "Pounder_RoF" }, { "pounderCriticalChance", "Pounder_Critical_Chance" },
            { "magnet", "Magnet" }, { "weaponPotency", "Weapon_Potency" }, { "scoreMultiplier", "Score_Multiplier" },
            { "hullRepair", "Hull_Repair" }, { "headstart", "Headstart" }
        };
        for (int i = 0; i < upgradesByKey.GetLength(0); i++)
        {
            p[upgradesByKey[i, 0]] = new JObject
            {
                ["type"] = upgradesByKey[i, 1],
                // Headstart lowers its value; every other upgrade adds.
                ["bonus"] = upgradesByKey[i, 1] == "Headstart" ? "Subtractive" : "Additive",
                ["level"] = 0,
                ["enhancement"] = 0.0
            };
        }
        return p;
    }
}
