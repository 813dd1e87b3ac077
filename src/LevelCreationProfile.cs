/*
 * MonoBehaviour holding inspector-assigned references to the sector, level-flow and enemy-squad
 * databases.
 */
using UnityEngine;

public class LevelCreationProfile : MonoBehaviour
{
    public SectorDatabaseType sectorDatabase;
    public LevelFlowDatabase levelFlowDatabase;
    public EnemySquadDataHolder enemySquadDatabase;
}
