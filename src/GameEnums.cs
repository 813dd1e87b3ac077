/// <summary>
/// This file contains all of application wide enum types
/// </summary>

public class GameEnums
{

}
