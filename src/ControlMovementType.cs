/// <summary>
/// Three movement control schemes; BUTTONS is zero and so the default.
/// </summary>
public enum ControlMovementType
{
    BUTTONS,
    DRAG,
    SWIPE
}
