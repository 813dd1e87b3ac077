/*
 * Static hub of level-creation events. Other code can subscribe to an event but cannot raise it
 * directly, because C# lets only the declaring class invoke an event. Each Trigger method
 * therefore checks for subscribers and forwards its arguments unchanged. Handlers run one after
 * another on the calling thread in subscription order, so an exception in one handler stops the
 * rest for that call.
 */
using UnityEngine;

/// <summary>
/// These events are related with distance. These events should ONLY be taken advantage of when the spawning is
/// dependent on the game moving. They are meant to be released at certain distances during the gameplay mechanics,
/// and are not meant to be used as conditional between one frame to another.
/// </summary>
public static class LevelCreationEventManager
{
    /// <summary>
    /// One parameterless signature shared by the refresh, start, first-update, AI-frame and
    /// road-block-creation-frame events.
    /// </summary>
    public delegate void OnGameEvent();
    public static event OnGameEvent OnRefreshPlayerPosition;

    public delegate void OnReceiveGridEvent(Vector3 localPosition, Grid gridData);
    public static event OnReceiveGridEvent OnReceiveGrid;

    /// <summary>
    /// MovingAnchor.OnFieldReset has a matching signature, taking the distance to pull back along
    /// z.
    /// </summary>
    public delegate void OnFieldResetEvent(float retractionAmount);
    public static event OnFieldResetEvent OnFieldReset;

    public static event OnGameEvent OnLevelCreationStart;
    public static event OnGameEvent OnFirstUpdate;

    public delegate void OnDrawGridSliceEvent(bool[,] slice);
    public static event OnDrawGridSliceEvent OnDrawGridSlice;

    public delegate void OnPlaceTreasuresEvent(RoadBlockType roadBlock, Transform root);
    public static event OnPlaceTreasuresEvent OnPlaceTreasures;

    public delegate void OnChangePassableLaneCountEvent(int leftLaneCount, int rightLaneCount);
    public static event OnChangePassableLaneCountEvent OnChangePassableLaneCount;

    public delegate void OnRoadblockEngineerConnectionEvent(Engineer currentEngineer);
    public static event OnRoadblockEngineerConnectionEvent OnRoadblockEngineerConnection;

    public delegate void OnChangeSectorEvent(string name, Sector.SectorType sectorType);
    public static event OnChangeSectorEvent OnChangeSector;

    public delegate void OnTreasureAllocationOnRoadBlockCompletedEvent(int placedR1, int placedR3);
    public static event OnTreasureAllocationOnRoadBlockCompletedEvent OnTreasureAllocationOnRoadBlockCompleted;

    public delegate void OnFreeLevelObjectEvent(GameObject roadBlockToFree);
    public static event OnFreeLevelObjectEvent OnFreeRoadBlock;

    /// <summary>
    /// The first parameter keeps the name roadBlockToFree, but it carries the resource object being
    /// freed.
    /// </summary>
    public delegate void OnFreeResourceEvent(GameObject roadBlockToFree, TreasureMaster.CollectPrefabType resourceType);
    public static event OnFreeResourceEvent OnFreeResource;

    public static event OnGameEvent OnAIFrame;
    public static event OnGameEvent OnRoadBlockCreationFrame;

    public delegate void OnHeadstartUpdateEvent(bool isActive);
    public static event OnHeadstartUpdateEvent OnHeadstartUpdate;

    public delegate void OnPlaceOrphanTreasuresEvent(TreasureMaster.CollectPrefabType ctype, float originDistance, int count, float lane);
    public static event OnPlaceOrphanTreasuresEvent OnPlaceOrphanTreasures;

    /// <summary>
    /// The optional tutorial parameter defaults to false when a caller omits it.
    /// </summary>
    public delegate void OnCreateEnemyEvent(Warfare.EnemyType enemyTType, Warfare.Tier chassisTTier,
        Warfare.WeaponLayout weaponTLayout, Warfare.Tier weaponTTier, bool randomPosition, VectorInt3 creationPosition,
        string behaviour, bool tutorial = false);
    public static event OnCreateEnemyEvent OnCreateEnemy;

    /// <summary>
    /// All eight arguments pass through, including tutorial, so callers that omit it send false.
    /// </summary>
    public static void TriggerCreateEnemy(Warfare.EnemyType enemyTType, Warfare.Tier chassisTTier, Warfare.WeaponLayout weaponTLayout, Warfare.Tier weaponTTier, bool randomPosition, VectorInt3 creationPosition, string behaviour, bool tutorial = false)
    {
        if (OnCreateEnemy != null)
        {
            OnCreateEnemy(enemyTType, chassisTTier, weaponTLayout, weaponTTier, randomPosition, creationPosition, behaviour, tutorial);
        }
    }

    public static void TriggerPlaceOrphanTreasures(TreasureMaster.CollectPrefabType ctype, float originDistance, int count, float lane)
    {
        if (OnPlaceOrphanTreasures != null)
        {
            OnPlaceOrphanTreasures(ctype, originDistance, count, lane);
        }
    }

    public static void TriggerRoadBlockCreationFrame()
    {
        if (OnRoadBlockCreationFrame != null)
        {
            OnRoadBlockCreationFrame();
        }
    }

    public static void TriggerFirstUpdate()
    {
        if (OnFirstUpdate != null)
        {
            OnFirstUpdate();
        }
    }

    public static void TriggerHeadstartUpdate(bool isActive)
    {
        if (OnHeadstartUpdate != null)
        {
            OnHeadstartUpdate(isActive);
        }
    }

    /// <summary>
    /// MovingAnchor raises this once each time its accumulated forward movement passes 25 units.
    /// </summary>
    public static void TriggerAIFrame()
    {
        if (OnAIFrame != null)
        {
            OnAIFrame();
        }
    }

    public static void TriggerFreeResource(GameObject resourceToFree, TreasureMaster.CollectPrefabType resourceType)
    {
        if (OnFreeResource != null)
        {
            OnFreeResource(resourceToFree, resourceType);
        }
    }

    public static void TriggerFreeRoadBlock(GameObject roadBlockToFree)
    {
        if (OnFreeRoadBlock != null)
        {
            OnFreeRoadBlock(roadBlockToFree);
        }
    }

    public static void TriggerTreasureAllocationOnRoadBlockCompleted(int placedR1, int placedR3)
    {
        if (OnTreasureAllocationOnRoadBlockCompleted != null)
        {
            OnTreasureAllocationOnRoadBlockCompleted(placedR1, placedR3);
        }
    }

    public static void TriggerChangeSector(string sectorName, Sector.SectorType sectorType)
    {
        if (OnChangeSector != null)
        {
            OnChangeSector(sectorName, sectorType);
        }
    }

    public static void TriggerRoadblockEngineerConnection(Engineer currentEngineer)
    {
        if (OnRoadblockEngineerConnection != null)
        {
            OnRoadblockEngineerConnection(currentEngineer);
        }
    }

    public static void TriggerChangePassableLaneCount(int leftLaneCount, int rightLaneCount)
    {
        if (OnChangePassableLaneCount != null)
        {
            OnChangePassableLaneCount(leftLaneCount, rightLaneCount);
        }
    }

    public static void TriggerPlaceTreasures(RoadBlockType roadBlock, Transform root)
    {
        if (OnPlaceTreasures != null)
        {
            OnPlaceTreasures(roadBlock, root);
        }
    }

    public static void TriggerDrawGridSlice(bool[,] slice)
    {
        if (OnDrawGridSlice != null)
        {
            OnDrawGridSlice(slice);
        }
    }

    public static void TriggerLevelCreationStart()
    {
        if (OnLevelCreationStart != null)
        {
            OnLevelCreationStart();
        }
    }

    public static void TriggerRefreshPlayerPosition()
    {
        if (OnRefreshPlayerPosition != null)
        {
            OnRefreshPlayerPosition();
        }
    }

    /// <summary>
    /// Passes the retraction amount unchanged to every subscriber.
    /// </summary>
    public static void TriggerFieldReset(float retractionAmount)
    {
        if (OnFieldReset != null)
        {
            OnFieldReset(retractionAmount);
        }
    }

    /// <summary>
    /// Forwards the position and grid data unchanged; Grid can be produced by GridTools.Encode.
    /// </summary>
    public static void TriggerReceiveGrid(Vector3 goLocalPosition, Grid gridData)
    {
        if (OnReceiveGrid != null)
        {
            OnReceiveGrid(goLocalPosition, gridData);
        }
    }
}
