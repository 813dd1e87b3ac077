// Stand-in for GoKit's easing and look-at enums (GoEaseType, GoLookAtType): only the members src names,
// with the easing curves worked out here.

public enum GoEaseType
{
    Linear,
    QuadOut,
    QuadInOut
}

/// <summary>
/// How a path tween turns its target. Only a named look target would turn it, and src never passes one,
/// so TargetTransform leaves the rotation alone here.
/// </summary>
public enum GoLookAtType
{
    None,
    TargetTransform
}

internal static class GoEasing
{
    /// <summary>Maps the linear fraction t (0..1) of a tween to its eased fraction.</summary>
    internal static float Ease(GoEaseType type, float t)
    {
        switch (type)
        {
            case GoEaseType.QuadOut:
                return 1f - (1f - t) * (1f - t);
            case GoEaseType.QuadInOut:
                return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
            default:
                return t;
        }
    }
}
