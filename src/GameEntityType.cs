/// <summary>
/// Two entity kinds; ROADBLOCK, being zero, is the default value.
/// </summary>
public enum GameEntityType
{
    ROADBLOCK,
    OBSTACLE
}
