using System;
using System.Collections;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;
using Pathfinding.Serialization.JsonFx;

/// <summary>
/// POSTs a request to the game server as JSON and hands the reply, read as the expected response
/// type, to a callback. MakeRequest is a coroutine that yields once a frame until the reply is in,
/// so the game never waits on the network. Any failure (no server, timeout, an HTTP error status,
/// a reply that is not the expected JSON) reaches the callback as (false, null); nothing is thrown
/// into the game.
/// </summary>
public class JsonHttpClient
{
	private static volatile JsonHttpClient instance;

	private static object syncLock = new object();

	/// <summary>
	/// Seconds a request may take, reply included, before it counts as failed.
	/// </summary>
	private const int TIMEOUT_SECONDS = 5;

	private HttpClient client;

	private JsonHttpClient()
	{
		client = new HttpClient();
		client.Timeout = TimeSpan.FromSeconds(TIMEOUT_SECONDS);
	}

	public static JsonHttpClient Instance
	{
		get
		{
			if (instance == null)
			{
				lock (syncLock)
				{
					if (instance == null)
					{
						instance = new JsonHttpClient();
					}
				}
			}
			return instance;
		}
	}

	public IEnumerator MakeRequest(string url, BaseRequest request, Action<bool, object> callback, Type responseType)
	{
		Task<string> exchange;
		try
		{
			string json = JsonWriter.Serialize(request);
			Debug.Log("JsonHttpClient: POST " + url + " " + json);
			exchange = Post(url, json);
		}
		catch (Exception e)
		{
			exchange = Task.FromException<string>(e);
		}

		while (!exchange.IsCompleted)
		{
			yield return null;
		}

		object response = null;
		if (exchange.Status == TaskStatus.RanToCompletion)
		{
			try
			{
				response = JsonReader.Deserialize(exchange.Result, responseType);
				Debug.Log("JsonHttpClient: reply from " + url + " " + exchange.Result);
			}
			catch (Exception e)
			{
				Debug.Log("JsonHttpClient: reply from " + url + " is not a " + responseType.Name + ": " + e.Message);
			}
		}
		else
		{
			string reason = exchange.IsCanceled ? "timed out" : exchange.Exception.GetBaseException().Message;
			Debug.Log("JsonHttpClient: no reply from " + url + ": " + reason);
		}

		// Called outside the try blocks, so an exception in the caller's handler is not taken for a
		// failed request.
		callback(response != null, response);
	}

	/// <summary>
	/// The reply body, or a faulted task when the server answers with an error status.
	/// </summary>
	private async Task<string> Post(string url, string json)
	{
		using (HttpResponseMessage reply = await client.PostAsync(url, new StringContent(json, Encoding.UTF8, "application/json")))
		{
			string text = await reply.Content.ReadAsStringAsync();
			if (!reply.IsSuccessStatusCode)
			{
				throw new HttpRequestException("HTTP " + (int)reply.StatusCode + " " + text);
			}
			return text;
		}
	}
}
