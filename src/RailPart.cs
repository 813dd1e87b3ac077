using System;

/// <summary>
/// A rail prefab in the rail catalog, or a placed copy of one in a road block.
/// </summary>
[Serializable]
public class RailPart : InsideObjectBase
{
    /// <summary>
    /// A placed copy keeps the catalog entry's ID, so the catalog's IndexOf still finds its pool.
    /// </summary>
    public override InsideObjectBase Clone()
    {
        return MemberwiseClone() as InsideObjectBase;
    }
}
