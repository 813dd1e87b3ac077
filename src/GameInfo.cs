/// <summary>
/// Session information sent with every server request: the language, this game and build, and the
/// device. GameLifeCycle.Awake fills Game and Device before the first request.
/// </summary>
public static class GameInfo
{
	private static Game game;

	private static Device device;

	public static Game Game
	{
		get { return game; }
		set { game = value; }
	}

	public static Device Device
	{
		get { return device; }
		set { device = value; }
	}

	/// <summary>
	/// The culture name of the game language the player has chosen (PlayerPreferences), so numbers
	/// and letter case follow the localized text around them.
	/// </summary>
	public static string Language
	{
		get
		{
			switch (PlayerPreferences.Instance.Data.Lang)
			{
			case PlayerPreferences.Language.Turkish:
				return "tr-TR";
			case PlayerPreferences.Language.Chinese:
				return "zh-CN";
			default:
				return "en-US";
			}
		}
	}

	/// <summary>
	/// UNITY_ANDROID and UNITY_IPHONE are the defines of Unity's phone builds; this build defines
	/// neither and reports EDITOR.
	/// </summary>
	public static GamePlatform Platform
	{
		get
		{
#if UNITY_ANDROID
			return GamePlatform.ANDROID;
#elif UNITY_IPHONE
			return GamePlatform.IOS;
#else
			return GamePlatform.EDITOR;
#endif
		}
	}
}
