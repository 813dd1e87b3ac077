using System;

/// <summary>
/// Catalog of terrain prefabs; the order is the index SectorPooler matches its pools to.
/// </summary>
[Serializable]
public class TerrainPartDatabase : PartDatabaseBase<TerrainPart>
{
    /// <summary>
    /// Matches by ID like the other catalogs, so a copy of an entry finds the entry's index; -1
    /// when none match.
    /// </summary>
    public override int IndexOf(TerrainPart item)
    {
        for (int n = partList.Count - 1; n > -1; --n)
        {
            if (item.ID.Equals(partList[n].ID))
            {
                return n;
            }
        }
        return -1;
    }
}
