using System;

/// <summary>
/// An obstacle prefab in the obstacle catalog, or a placed copy of one in a road block; the type
/// decides how NextFree resets a pooled instance.
/// </summary>
[Serializable]
public class ObstaclePart : InsideObjectBase
{
    public InsideObjectTypes.ObstacleType obstacleType;

    /// <summary>
    /// A placed copy keeps the catalog entry's ID, so the catalog's IndexOf still finds its pool.
    /// </summary>
    public override InsideObjectBase Clone()
    {
        return MemberwiseClone() as InsideObjectBase;
    }
}
