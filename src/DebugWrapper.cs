using UnityEngine;

/// <summary>
/// The game's logging calls, passed on to UnityEngine.Debug.
/// </summary>
public static class DebugWrapper
{
	public static void Log(string message)
	{
		Debug.Log(message);
	}

	public static void LogWarning(string message)
	{
		Debug.LogWarning(message);
	}

	public static void LogError(string message)
	{
		Debug.LogError(message);
	}

	/// <summary>
	/// A failed assertion is logged as an error; the game goes on.
	/// </summary>
	public static void Assert(bool condition, string message)
	{
		if (!condition)
		{
			Debug.LogError("Assertion failed: " + message);
		}
	}
}
