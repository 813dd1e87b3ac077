/*
 * Places collectible objects taken from a ResourcePooler, either as the entries listed on a road
 * block or as a run of evenly spaced orphan items in one lane. Initialize has to run first: it
 * creates the pooler, registers a pool for each pooled prefab with its inspector min and max, and
 * subscribes to the level-creation events. Kill undoes this and drops the pooler. A power-up slot
 * becomes a weighted random pick of magnet, hull repair, weapon potency, doubler or nothing. While
 * the headstart boost is on, only R1 and R3 entries are placed.
 */
using UnityEngine;
using System;

public class TreasureMaster : MonoBehaviour {

    public enum AllocationType {OFF, LO, MID, HI, EXTREME};
    private const int maxLanes = 5;
    private const int r1BlockValue = 3;
    private const float extremityPossibilityMultiplier = 0.3f;
    private const float straightPossibilityMultiplier = 0.9f;

    public enum CollectPrefabType {NONE, R1, R3, POWERUP, MAGNET, DOUBLER, WEAPON_POTENCY, HULL_REPAIR}
    public enum CollectSequenceType { FREE, R1_STRAIGHT, R1_TURNFIT, R1_SINGLE, R1_LEFT, R1_RIGHT, R3, CHEST, MAGNET, DOUBLER, WEAPON_POTENCY, HULL_REPAIR, N_A};

    public GameObject r1Prefab;
    public int pool_R1_min = 90;
    public int pool_R1_max = 120;

    public GameObject r3Prefab;
    public int pool_R3_min = 5;
    public int pool_R3_max = 15;

    public GameObject genericPowerUp;

    public GameObject magnetPrefab;
    public int pool_Doubler_min = 3;
    public int pool_Doubler_max = 5;

    public GameObject doublerPrefab;
    public int pool_Hull_min = 5;
    public int pool_Hull_max = 8;

    public GameObject hullRepairPrefab;
    public int pool_Magnet_min = 3;
    public int pool_Magnet_max = 5;

    public GameObject weaponPotencyPrefab;
    public int pool_WeaponPotency_min = 3;
    public int pool_WeaponPotency_max = 5;

    public bool debug = false;



    private ResourcePooler resourcePooler = null;

    private bool headStartBoostOverride = false;

    private float speed = 0.0f;

    private Engineer theEngineer = null;

    /// <summary>
    /// The handlers use resourcePooler, so they are subscribed last, once every pool exists.
    /// </summary>
    public void Initialize(Engineer engineer){
        theEngineer = engineer;

        resourcePooler = new ResourcePooler();

        resourcePooler.Initialize(theEngineer, debug);

        resourcePooler.Add(CollectPrefabType.R1, r1Prefab, pool_R1_min, pool_R1_max);
        resourcePooler.Add(CollectPrefabType.R3, r3Prefab, pool_R3_min, pool_R3_max);
        resourcePooler.Add(CollectPrefabType.DOUBLER, doublerPrefab, pool_Doubler_min, pool_Doubler_max);
        resourcePooler.Add(CollectPrefabType.HULL_REPAIR, hullRepairPrefab, pool_Hull_min, pool_Hull_max);
        resourcePooler.Add(CollectPrefabType.MAGNET, magnetPrefab, pool_Magnet_min, pool_Magnet_max);
        resourcePooler.Add(CollectPrefabType.WEAPON_POTENCY, weaponPotencyPrefab, pool_WeaponPotency_min, pool_WeaponPotency_max);

        LevelCreationEventManager.OnPlaceTreasures += OnPlaceTreasures;
        LevelCreationEventManager.OnPlaceOrphanTreasures += OnPlaceOrphanTreasures;

        LevelCreationEventManager.OnHeadstartUpdate += OnHeadstartUpdate;
    }

    /// <summary>
    /// The handlers are removed along with the pooler, since they would otherwise call into a null
    /// reference.
    /// </summary>
    public void Kill(){
        theEngineer = null;

        resourcePooler.Kill();
        resourcePooler = null;

        LevelCreationEventManager.OnPlaceTreasures -= OnPlaceTreasures;
        LevelCreationEventManager.OnPlaceOrphanTreasures -= OnPlaceOrphanTreasures;

        LevelCreationEventManager.OnHeadstartUpdate -= OnHeadstartUpdate;
    }


    /// <summary>
    /// Orphan items are unparented and placed in world space from the moving anchor's z: x is lane
    /// times 25, y is fixed at 8.5, and items sit 25 apart along z. Example: count 3 with
    /// originDistance 100 from an anchor at z 0 gives z 100, 125 and 150.
    /// </summary>
    private void OnPlaceOrphanTreasures(CollectPrefabType ctype, float originDistance, int count, float lane){
        Transform movingAnchorTransform = RoadMaster.Instance.MovingAnchorTransform;

        float z = movingAnchorTransform.position.z + originDistance;

        for(int i = 0; i < count; i++){
            GameObject collectIns = GetTreasureObject(ctype);
            collectIns.transform.parent = null;
            collectIns.transform.position = new Vector3(lane*25f, 8.5f, z + i*25f);
            collectIns.transform.localRotation = Quaternion.identity;
            collectIns.SetActive(true);
        }
    }

    public void OnPlaceTreasures(RoadBlockType roadBlock, Transform root){
        // A new CollectibleRoot under the block's root holds this block's items, so their local
        // positions are relative to the block.
        GameObject collectRoot = new GameObject();
        collectRoot.name = "CollectibleRoot";
        collectRoot.transform.parent = root;
        collectRoot.transform.localPosition = Vector3.zero;
        collectRoot.transform.localRotation = Quaternion.identity;

        for(int i = 0; i < roadBlock.collectibleList.Count; i++){
            SectorCollectible collectible = roadBlock.collectibleList[i];

            //NOTE: this piece of code is related with the headstart powerup mode which means that it creates
            //only normal collectibles. If it is active and the current object is not of two of them, do not create this collec object.
            if(!headStartBoostOverride || (headStartBoostOverride && ((collectible.prefabType == CollectPrefabType.R1) || (collectible.prefabType == CollectPrefabType.R3)))){
                GameObject obj = null;
                if(collectible.prefabType == CollectPrefabType.POWERUP){
                    // Cumulative bounds split the range: magnet, then hull repair, weapon potency,
                    // doubler, and what remains up to 1 places nothing. Example: magnet 0.1,
                    // repair 0.2, potency 0.1, doubler 0.1 give bounds 0.1, 0.3, 0.4 and 0.5; a
                    // roll of 0.35 falls in (0.3, 0.4] and picks weapon potency, while 0.8 picks
                    // nothing.
                    float randomValue = UnityEngine.Random.Range(0f,1f);
                    float[] percentages = new float[6];
                    percentages[0] = 0f;
                    percentages[1] = collectible.magnetPossibility;
                    percentages[2] = collectible.magnetPossibility + collectible.repairPossibility;
                    percentages[3] = collectible.magnetPossibility+ collectible.repairPossibility + collectible.weaponPotencyPossibility;
                    percentages[4] = collectible.magnetPossibility + collectible.repairPossibility + collectible.weaponPotencyPossibility + collectible.twoFoldPossibility;
                    percentages[5] = 1f;

                    int enumIndex = 0;
                    // Scans from the top band down; a roll of exactly 0 matches no band and leaves
                    // enumIndex 0, which the switch passes over, so nothing is placed.
                    for(int j = percentages.Length-1; j > 0; j--){
                        if(randomValue > percentages[j-1] && randomValue <= percentages[j]){
                            enumIndex = j;
                            break;
                        }
                    }

                    switch(enumIndex){
                        case 1: obj = GetTreasureObject(CollectPrefabType.MAGNET); break;
                        case 2: obj = GetTreasureObject(CollectPrefabType.HULL_REPAIR); break;
                        case 3: obj = GetTreasureObject(CollectPrefabType.WEAPON_POTENCY); break;
                        case 4: obj = GetTreasureObject(CollectPrefabType.DOUBLER); break;
                        case 5: obj = null; break;
                    }

                    // Only a chosen power-up is positioned and activated; an empty pick leaves its
                    // slot blank.
                    if(obj != null) {
                        obj.transform.parent = collectRoot.transform;
                        obj.transform.localPosition = collectible.localPosition;
                        obj.transform.localRotation = collectible.localRotation;
                        obj.SetActive(true);
                    }

                }else{
                    // Other entries use their listed prefab type directly, with the entry's local
                    // position and rotation inside the block.
                    obj = GetTreasureObject(collectible.prefabType);
                    obj.transform.parent = collectRoot.transform;
                    obj.transform.localPosition = collectible.localPosition;
                    obj.transform.localRotation = collectible.localRotation;
                    obj.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// OnPlaceTreasures reads this flag for each entry, so the filter covers blocks placed while it
    /// is on.
    /// </summary>
    private void OnHeadstartUpdate(bool isActive){
        if(isActive){
            headStartBoostOverride = true;
        }else{
            headStartBoostOverride = false;
        }
    }

    /// <summary>
    /// Maps each pooled prefab type to the pooler's next free instance, cast to GameObject; a type
    /// with no case here, such as NONE or POWERUP, returns null.
    /// </summary>
    private GameObject GetTreasureObject(CollectPrefabType cpType){
        UnityEngine.Object obj = null;
        GameObject g = null;

        switch(cpType){
            case CollectPrefabType.R1: {
                obj = resourcePooler.GetNextFree(CollectPrefabType.R1);
                g = obj as GameObject;
                break;
            }

            case CollectPrefabType.R3: {
                obj = resourcePooler.GetNextFree(CollectPrefabType.R3);
                g = obj as GameObject;
                break;
            }

            case CollectPrefabType.DOUBLER: {
                obj = resourcePooler.GetNextFree(CollectPrefabType.DOUBLER);
                g = obj as GameObject;
                break;
            }

            case CollectPrefabType.MAGNET: {
                obj = resourcePooler.GetNextFree(CollectPrefabType.MAGNET);
                g = obj as GameObject;
                break;
            }

            case CollectPrefabType.HULL_REPAIR: {
                obj = resourcePooler.GetNextFree(CollectPrefabType.HULL_REPAIR);
                g = obj as GameObject;
                break;
            }

            case CollectPrefabType.WEAPON_POTENCY: {
                obj = resourcePooler.GetNextFree(CollectPrefabType.WEAPON_POTENCY);
                g = obj as GameObject;
                break;
            }
        }

        return g;
    }
}
