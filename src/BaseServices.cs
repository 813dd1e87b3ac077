using System;
using UnityEngine;

/// <summary>
/// Fields sent with every request. The JsonName attributes fix the JSON keys as lang, game and
/// deviceId.
/// </summary>
public class BaseRequest
{
    protected string lang;
    protected Game game;
    protected string deviceId;

    public BaseRequest(string lang, Game game, string deviceId)
    {
        this.lang = lang;
        this.game = game;
        this.deviceId = deviceId;
    }



    /// <summary>
    /// Gets or sets The language
    /// </summary>
    [Pathfinding.Serialization.JsonFx.JsonName("lang")]
    public string Lang
    {
        get { return lang; }
        set { lang = value; }
    }

    /// <summary>
    /// Gets or sets The game the current correlates to
    /// </summary>
    [Pathfinding.Serialization.JsonFx.JsonName("game")]
    public Game Game
    {
        get { return game; }
        set { game = value; }
    }

    /// <summary>
    /// Gets or sets the device ID
    /// </summary>
    [Pathfinding.Serialization.JsonFx.JsonName("deviceId")]
    public String DeviceId
    {
        get { return deviceId; }
        set { deviceId = value; }
    }

}


/// <summary>
/// Response envelope shared by all calls. Result may be null when the operation returns none.
/// </summary>
public class BaseResponse
{
    protected Result result;
    protected System.Collections.Generic.Dictionary<string, string> validationErrors;
    /// <summary>
    /// Parameterless constructor for deserializers that build the object before setting its
    /// properties.
    /// </summary>
    public BaseResponse() { }
    public BaseResponse(Result result) { this.result = result; }

    /// <summary>
    /// Gets or sets the result of the operation, can be null if operation did not involve returning a result
    /// </summary>
    [Pathfinding.Serialization.JsonFx.JsonName("result")]
    public Result Result
    {
        get { return result; }
        set { result = value; }
    }

    /// <summary>
    /// Gets or sets the validation errors table that this request triggered
    /// </summary>
    [Pathfinding.Serialization.JsonFx.JsonName("validationErrors")]
    public System.Collections.Generic.Dictionary<string, string> ValidationErrors
    {
        get { return validationErrors; }
        set { validationErrors = value; }
    }
}

public class Result
{
    private int code;
    private string message;
    private string detail;
    public Result() { }
    public Result(int code, string message, string detail)
    {
        this.code = code;
        this.message = message;
        this.detail = detail;
    }

    /// <summary>
    /// Gets or sets the code signifying the server response status
    /// </summary>
    [Pathfinding.Serialization.JsonFx.JsonName("code")]
    public System.Int32 Code
    {
        get { return code; }
        set { code = value; }
    }

    /// <summary>
    /// Gets or sets the message related to the server response status
    /// </summary>
    [Pathfinding.Serialization.JsonFx.JsonName("message")]
    public System.String Message
    {
        get { return message; }
        set { message = value; }
    }

    /// <summary>
    /// Gets or sets the detail message related to the server response status
    /// </summary>
    [Pathfinding.Serialization.JsonFx.JsonName("detail")]
    public System.String Detail
    {
        get { return detail; }
        set { detail = value; }
    }

}

public abstract class BaseService : MonoBehaviour
{
    /// <summary>
    /// Subclasses send through the protected overload below, which routes the reply to
    /// OnResponseReceived.
    /// </summary>
    protected abstract void MakeServerRequest();
    protected abstract void OnResponseReceived(bool success, object response);

    /// <summary>
    /// Plain concatenation, so exactly one of serverUrl and requestMapping should carry the joining
    /// slash.
    /// </summary>
    protected string CreateEndpointUrl(string serverUrl, string requestMapping)
    {
        return serverUrl + requestMapping;
    }

    /// <summary>
    /// The request runs as a coroutine on this component's GameObject, so it stops if that object
    /// is deactivated or destroyed before a reply arrives.
    /// </summary>
    protected void MakeServerRequest(string endpointUrl, BaseRequest request, Type responseType)
    {
        StartCoroutine(JsonHttpClient.Instance.MakeRequest(
            endpointUrl,
            request,
            delegate(bool b, object o)
            {
                // The success flag and the deserialized object of responseType are passed through
                // unchanged.
                OnResponseReceived(b, o);
            },
            responseType
            ));
    }
}

#region Game enumeration

/// <summary>
/// Game modes
/// </summary>
public enum GameMode
{
    LEARNSTORYMODE,
    VALDARMODE,
    TRAININGMODE,
    UNLIMITEDMODE
};

#endregion
