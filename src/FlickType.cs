/// <summary>
/// Four flick directions plus NONE, which comes last with value four, not zero.
/// </summary>
public enum FlickType
{
    UP,
    DOWN,
    LEFT,
    RIGHT,
    NONE
}
