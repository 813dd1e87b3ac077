using System;

/// <summary>
/// Build configuration: where the game server is, and the values that identify and key this build.
/// </summary>
public static class AppInfo
{
	/// <summary>
	/// The game server, with no trailing slash since every request mapping starts with one. By
	/// default the stand-in server on this machine (stubs/GameServer, port 8787); the environment
	/// variable GAME_SERVER_URL sets another address on this machine, e.g. another port.
	/// </summary>
	public static readonly string ServerUrl = ReadServerUrl();

	// AppId, Version, Secret and CSK are this build's own values; the original ones are not in the
	// repository. Changing Secret makes every existing save fail its hash check and reset; changing
	// Version changes the device info hash, so the server asks for the system info again.

	public const string AppId = "dotnet-build";

	public const string Version = "1.0.0";

	/// <summary>
	/// Appended to the input of the save-data hashes.
	/// </summary>
	public const string Secret = "4f9d2c7a1e6b8305d3a7c1f0e9b24d68";

	/// <summary>
	/// Key of the checksums sent with the Facebook score and info requests.
	/// </summary>
	public const string CSK = "b81e5a3f07c94d2ea6f3180c5d7b92e4";

	private static string ReadServerUrl()
	{
		string url = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
		if (string.IsNullOrEmpty(url))
		{
			url = "http://127.0.0.1:8787";
		}
		return url.TrimEnd('/');
	}
}
