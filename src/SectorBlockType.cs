using System;
using System.Collections.Generic;

/// <summary>
/// A sector: an ordered list of road blocks that Architect hands out one at a time.
/// </summary>
[Serializable]
public class SectorBlockType
{
    public string name;
    public Sector.SectorType type;
    public List<RoadBlockType> blocks;

    // Contractor counts how often the sector was chosen, to prefer the least used option.
    public int occurence;

    // Set by Contractor on the first and last sector of a milestone step.
    public bool isFirst;
    public bool isLast;

    public SectorBlockType()
    {
        blocks = new List<RoadBlockType>();
    }

    /// <summary>
    /// The copy has its own block list but shares the blocks, which no caller of a copy changes.
    /// </summary>
    public SectorBlockType Clone()
    {
        SectorBlockType clone = MemberwiseClone() as SectorBlockType;
        clone.blocks = new List<RoadBlockType>(blocks);
        return clone;
    }
}
