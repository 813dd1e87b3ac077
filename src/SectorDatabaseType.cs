using System;
using System.Collections.Generic;

/// <summary>
/// All sectors a level flow can name. A plain serialized class held by SectorPooler and
/// LevelCreationProfile, like EnemySquadDataHolder; nothing asks it for a component.
/// </summary>
[Serializable]
public class SectorDatabaseType
{
    public List<SectorBlockType> sectorList;

    public SectorDatabaseType()
    {
        sectorList = new List<SectorBlockType>();
    }

    //return the first sector with this name, or null
    public SectorBlockType FindFirstName(string sectorName)
    {
        foreach (SectorBlockType sector in sectorList)
        {
            if (sector.name == sectorName)
            {
                return sector;
            }
        }
        return null;
    }
}
