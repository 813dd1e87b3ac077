using System;
using System.Collections.Generic;

/// <summary>
/// The terrain of one road block, built from terrain parts.
/// </summary>
[Serializable]
public class TerrainBlock
{
    public List<BuildingBlock> buildingBlocks;

    public TerrainBlock()
    {
        buildingBlocks = new List<BuildingBlock>();
    }
}
