/*
 * Sends GameInfo.Device to the server's system-info endpoint each time GameManager raises
 * OnSysInfoRequired. GameLifeCycle asks for that after a REQUIRES_SYS_INFO status. The handler is
 * attached only while the component is enabled.
 */
using UnityEngine;


using Pathfinding.Serialization.JsonFx;

public class SystemInfoProvider : BaseService
{
    private string requestMapping = "/m/pub/system/systemInfo";

    private void OnEnable()
    {
        GameManager.OnSysInfoRequired += OnSysInfoRequired;
    }

    private void OnDisable()
    {
        // Removing the handler on disable stops the static event from calling this component once
        // it is disabled or destroyed.
        GameManager.OnSysInfoRequired -= OnSysInfoRequired;
    }

    protected override void MakeServerRequest()
    {
        SystemInfoRequest request = new SystemInfoRequest(GameInfo.Language, GameInfo.Game, SystemInfo.deviceUniqueIdentifier, GameInfo.Device);
        MakeServerRequest(CreateEndpointUrl(AppInfo.ServerUrl, requestMapping), request, typeof(SystemInfoResponse));
    }

    protected override void OnResponseReceived(bool success, object response)
    {

    }

    public void OnSysInfoRequired()
    {
        MakeServerRequest();
    }
}
