using System;
using System.Collections.Generic;

/// <summary>
/// Catalog of terrain blocks. SectorPooler only holds it as a field, so a plain serialized list is
/// enough.
/// </summary>
[Serializable]
public class TerrainBlockDatabase
{
    public List<TerrainBlock> terrainBlockList;

    public TerrainBlockDatabase()
    {
        terrainBlockList = new List<TerrainBlock>();
    }
}
