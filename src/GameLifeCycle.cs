/*
 * Prepares the game at start-up. It stores a first-launch time, puts Device and Game descriptions
 * into GameInfo, sends the initialize request, sets up the store and keeps its object across scene
 * loads. Awake fills GameInfo before MakeServerRequest reads it, so that order must hold.
 */
using UnityEngine;

using System;
using System.Globalization;

public class GameLifeCycle : BaseService
{
    public const string INSTALL_TIME = "install_time";
    private string requestMapping = "/m/pub/system/initialize";

    private void Awake()
    {
        if (!PlayerPrefs.HasKey(INSTALL_TIME))
        {
            // The value is written only when the key is absent, so it keeps the first launch time.
            // en-US formatting keeps the stored text independent of the device culture.
            PlayerPrefs.SetString(INSTALL_TIME, System.DateTime.UtcNow.ToString(CultureInfo.GetCultureInfo("en-US")));
        }

        Device device = new Device(SystemInfo.deviceUniqueIdentifier, SystemInfo.deviceType, 
            SystemInfo.deviceModel, SystemInfo.operatingSystem, SystemInfo.systemMemorySize,
            SystemInfo.graphicsMemorySize, SystemInfo.deviceName);

        // Because the app version is appended before digesting, a new version gives a different
        // hash for the same device.
        device.InfoHash = LanverenCipher.Instance.DigestSha256(device.HashData + AppInfo.Version);

        Game game = new Game(AppInfo.AppId, GameInfo.Platform, AppInfo.Version);

        GameInfo.Game = game;
        GameInfo.Device = device;
        
        MakeServerRequest();

        Store.Initialize();

        DontDestroyOnLoad(this.gameObject);
    }

    private void Start()
    {
        GameManager.TriggerGameInitialized();
    }

    protected override void MakeServerRequest()
    {
        InitializeGameRequest request = new InitializeGameRequest(GameInfo.Language, GameInfo.Game, GameInfo.Device.DeviceId, GameInfo.Device.InfoHash);
        MakeServerRequest(CreateEndpointUrl(AppInfo.ServerUrl, requestMapping), request, typeof(InitializeGameResponse));
    }

    protected override void OnResponseReceived(bool success, object response)
    {
        if (success)
        {
            InitializeGameResponse r = (InitializeGameResponse) response;

            BaseStatus status = (BaseStatus) Enum.ToObject(typeof(BaseStatus), r.Result.Code);

            // Only this status leads to further work, through GameManager.TriggerSysInfoRequired.
            // Any other code is ignored here.
            if (status == BaseStatus.REQUIRES_SYS_INFO)
            {
                GameManager.TriggerSysInfoRequired();
            }
        }
    }
}
