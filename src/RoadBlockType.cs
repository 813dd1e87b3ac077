using System;
using System.Collections.Generic;

/// <summary>
/// One 200 unit road block: its terrain, rail, obstacles, cosmetics, collectibles, triggers,
/// enemy-AI grid, passable lanes and loop marker.
/// </summary>
[Serializable]
public class RoadBlockType
{
    public TerrainBlock terrainBlock;
    public RailPart railBlock;
    public List<ObstaclePart> obstacles;
    public List<CosmeticPart> cosmetics;
    public List<SectorCollectible> collectibleList;
    public List<SectorTrigger> triggerList;

    /// <summary>
    /// 9x4x8 occupancy cells; null keeps the previous block's grid.
    /// </summary>
    public Grid aiGrid;

    /// <summary>
    /// Passable lanes on each side of the centre lane. 3 and 3 give Tractor's default of 7.
    /// </summary>
    public int leftLaneCount = 3;
    public int rightLaneCount = 3;

    #region Loop
    public SectorTypes.LoopContentType loopContent;
    // A START and an END pair up by this name.
    public string loopName;
    // Read from the START block only.
    public SectorTypes.ConditionalOrderType conditional;
    public GameConstants.StockConditions stockConditions;
    // The pass count for REPEAT, or the event name for an UNTIL on CUSTOMEVENT.
    public string parameter;
    public bool immediatelyBreakLoopOnCondition;
    #endregion

    #region Set at runtime by Architect
    public bool isFirst;
    public bool isLast;
    public string sectorName;
    #endregion

    public RoadBlockType()
    {
        obstacles = new List<ObstaclePart>();
        cosmetics = new List<CosmeticPart>();
        collectibleList = new List<SectorCollectible>();
        triggerList = new List<SectorTrigger>();
    }
}
