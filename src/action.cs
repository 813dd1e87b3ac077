/// <summary>
/// Input action enums, each with a NONE member; the two-way move enums place NONE at one, between
/// their directions.
/// </summary>
public enum ActionFire
{
    WEAPON1,
    WEAPON2,
    WEAPON3,
    NONE
}

public enum ActionHorizontalLeft
{
    LEFT,
    NONE
}

public enum ActionHorizontalMove
{
    LEFT,
    NONE,
    RIGHT
}

public enum ActionHorizontalRight
{
    RIGHT,
    NONE
}

public enum ActionVerticalMove
{
    UP,
    NONE,
    DOWN
}
