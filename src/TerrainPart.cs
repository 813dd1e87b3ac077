using System;

/// <summary>
/// A terrain prefab in the terrain catalog; building blocks place it inside a terrain block.
/// </summary>
[Serializable]
public class TerrainPart : InsideObjectBase
{
    /// <summary>
    /// A copy keeps the catalog entry's ID, so the catalog's IndexOf still finds its pool.
    /// </summary>
    public override InsideObjectBase Clone()
    {
        return MemberwiseClone() as InsideObjectBase;
    }
}
