/*
 * Bundles the obstacle, cosmetic and rail part databases that SectorPooler reads, creating an
 * empty one of each on construction.
 */
using System;

[Serializable]
public class RoadblockObjectDatabase
{
    public ObstaclePartDatabase obstacleDatabase;
    public CosmeticsPartDatabase cosmeticDatabase;
    public RailPartDatabase railDatabase;

    public RoadblockObjectDatabase()
    {
        obstacleDatabase = new ObstaclePartDatabase();
        cosmeticDatabase = new CosmeticsPartDatabase();
        railDatabase = new RailPartDatabase();
    }
}
