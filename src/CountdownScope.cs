/// <summary>
/// Three countdown scopes; Level is zero and so the default value.
/// </summary>
public enum CountdownScope
{
	Level,
	Menu,
	Game
}
