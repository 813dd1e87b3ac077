using System;

/// <summary>
/// A cosmetic prefab in the cosmetic catalog, or a placed copy of one in a road block; the type
/// decides how NextFree restarts a pooled instance.
/// </summary>
[Serializable]
public class CosmeticPart : InsideObjectBase
{
    public InsideObjectTypes.CosmeticType type;

    /// <summary>
    /// A placed copy keeps the catalog entry's ID, so the catalog's IndexOf still finds its pool.
    /// </summary>
    public override InsideObjectBase Clone()
    {
        return MemberwiseClone() as InsideObjectBase;
    }
}
