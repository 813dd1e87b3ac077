/// <summary>
/// Three platform values; IOS is zero and so the default.
/// </summary>
public enum GamePlatform
{
	IOS,
	ANDROID,
	EDITOR
}
