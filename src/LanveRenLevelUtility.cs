/*
 * Static helpers for building level content and routing diagnostics. Road-block content is built
 * two ways that share a layout: for each part type, an empty grouping object is parented under the
 * given root at zero local offset and identity rotation, and each part is then placed beneath it
 * at its stored local position and rotation. The pool path takes objects from the sector pooler,
 * activates them and returns their transforms in a SequenceBlock. The instantiate path makes fresh
 * prefab copies, returns grouping roots and can also place collectibles. A flat bool grid
 * converter and a profile lookup from a local config file sit alongside.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class LanveRenLevelUtility 
{
    /// <summary>
    /// Inside LanveRenLevelUtility this nested class hides UnityEngine.Debug, which is why the
    /// debug-build check below names UnityEngine.Debug in full.
    /// </summary>
    public class Debug
    {
        public delegate void LogEvent(object logMessage);
        public static event LogEvent OnLog;

        public delegate void LogDistanceEvent(float distance);
        public static event LogDistanceEvent OnLogDistance;

        public delegate void LogSectorEvent(string name);
        public static event LogSectorEvent OnLogSector;

        /// <summary>
        /// Forwards the distance to subscribers in every build type, unlike Log; with no subscriber
        /// the call does nothing.
        /// </summary>
        public static void LogDistance(float distance)
        {
            if (OnLogDistance != null)
            {
                OnLogDistance(distance);
            }
        }

        public static void LogSector(string name)
        {
            if (OnLogSector != null)
            {
                OnLogSector(name);
            }
        }

        /// <summary>
        /// Messages reach subscribers only when UnityEngine.Debug.isDebugBuild is true; otherwise
        /// they are dropped silently.
        /// </summary>
        public static void Log(object logMessage)
        {
            if (OnLog != null && UnityEngine.Debug.isDebugBuild)
            {
                OnLog(logMessage);
            }
        }
    }

    public class GridTools
    {
        /// <summary>
        /// Fills the caller's array in place from the flat data, assuming fixed bounds of 9 by 4 by
        /// 8 (288 cells) with x outermost and z innermost, so cell (x,y,z) reads data[x*32 + y*8 +
        /// z]; for example (1,2,3) reads data[51]. The array must be at least that large and data
        /// must hold at least 288 entries; a null array leaves everything untouched.
        /// </summary>
        public static void Decode(Grid gridToDecode, ref bool[,,] decodedGrid)
        {
            if (decodedGrid != null)
            {
                int idx = 0;
                for (int x = 0; x < 9; x++)
                {
                    for (int y = 0; y < 4; y++)
                    {
                        for (int z = 0; z < 8; z++)
                        {
                            // idx advances once per cell in the same x, y, z nesting that Encode
                            // writes, so a 9x4x8 grid round-trips cell for cell.
                            decodedGrid[x, y, z] = gridToDecode.data[idx];
                            idx++;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Flattens a grid of any size in x, then y, then z order and passes the three lengths on
        /// to Grid; a grid with any zero dimension yields an empty list.
        /// </summary>
        public static Grid Encode(bool[,,] sourceGrid)
        {
            List<bool> tempList = new List<bool>();
            int x = sourceGrid.GetLength(0);
            int y = sourceGrid.GetLength(1);
            int z = sourceGrid.GetLength(2);
            for (int i = 0; i < x; i++)
            {
                for (int j = 0; j < y; j++)
                {
                    for (int k = 0; k < z; k++)
                    {
                        tempList.Add(sourceGrid[i, j, k]);
                    }
                }
            }

            return new Grid(tempList, x, y, z);
        }
    }

    public class Profile
    {
        public Profile()
        {
        }

        /// <summary>
        /// Reads Application.dataPath/Ignore/levelProfile.cfg and keeps only its last line, because
        /// each ReadLine overwrites profileText. The text after the first '=' is matched against
        /// GameConstants.profileNames: "profile=Beta" returns Beta's index and sets name to "Beta",
        /// and for "a=b=c" the text matched is "b". A missing file returns 0; an empty file, a line
        /// with no '=' or a name that matches nothing returns -1. In every case except a match,
        /// name stays empty.
        /// </summary>
        public static int GetProfileIndex(out string name)
        {
            name = string.Empty;
            int profileIndex = -1;

            string profileText = string.Empty;
            if (File.Exists(Application.dataPath + "/Ignore/levelProfile.cfg"))
            {
                using (StreamReader sr = new StreamReader(Application.dataPath + "/Ignore/levelProfile.cfg"))
                {
                    while (!sr.EndOfStream)
                    {
                        profileText = sr.ReadLine();
                    }
                }

                bool useDefaultProfile = false;
               
                string[] commad = null;
                // An empty file leaves profileText as an empty string, whose split has one
                // element, so it still falls to the default branch through the length check.
                if (profileText != null)
                {
                    commad = profileText.Split('=');
                }
                else
                {
                    useDefaultProfile = true;
                }

                if (commad != null)
                {
                    if (commad.Length < 2)
                    {
                        useDefaultProfile = true;
                    }
                }
                else
                {
                    useDefaultProfile = true;
                }

                if (useDefaultProfile)
                {
                    DebugWrapper.Log("Profile configuration is not set. Switching to master profile.");
                    profileIndex = -1;
                    name = string.Empty;
                }
                else
                {
                    string searchedProfile = commad[1];
                    for (int i = 0; i < GameConstants.profileNames.Length; i++)
                    {
                        if (searchedProfile == GameConstants.profileNames[i])
                        {
                            name = searchedProfile;
                            // The first matching entry wins when names repeat in the list.
                            return i;
                        }
                    }
                }
                return profileIndex;
            }
            return 0;
        }
    }

    /// <summary>
    /// Holds the transforms produced by Pool.RoadBlockType; a section whose include flag was false
    /// stays null.
    /// </summary>
    public class SequenceBlock
    {
        public Transform root;
        public Transform[] terrains;
        public Transform rail;
        public Transform[] obstacles;
        public Transform[] cosmetics;
    }

    public class Pool
    {
        /// <summary>
        /// Hands the object back to the sector pooler; a null object is ignored.
        /// </summary>
        public static void Free(GameObject go)
        {
            if (go != null)
            {
                SectorManager.Instance.SectorDataPooler.RecycleObject(go);
            }
        }
        /// <summary>
        /// Builds all four sections; collectibles are never part of the pooled path.
        /// </summary>
        public static SequenceBlock RoadBlockType(RoadBlockType roadBlock, Transform root)
        {
            return RoadBlockType(roadBlock, root, true, true, true, true);
        }

        /// <summary>
        /// Each section is built only when its flag is set, in terrain, rail, obstacles, cosmetics
        /// order. The obstacle and cosmetic lists are copied to arrays, so they must be non-null
        /// whenever their flags are true.
        /// </summary>
        public static SequenceBlock RoadBlockType(RoadBlockType roadBlock, Transform root, bool includeTerrain, bool includeRail, bool includeObstacles, bool includeCosmetics)
        {
            SequenceBlock seqBlock = new SequenceBlock();

            if (includeTerrain)
            {
                seqBlock.terrains = TerrainBlockType(roadBlock.terrainBlock, root);
            }

            if (includeRail)
            {
                seqBlock.rail = RailType(roadBlock.railBlock, root);
            }

            if (includeObstacles)
            {
                seqBlock.obstacles = Obstacles(roadBlock.obstacles.ToArray(), root);
            }

            if (includeCosmetics)
            {
                seqBlock.cosmetics = Cosmetics(roadBlock.cosmetics.ToArray(), root);
            }

            return seqBlock;
        }

        /// <summary>
        /// The result array is sized to the building block count, or is empty when terrainBlock is
        /// null; in that case no TerrainRoot is created.
        /// </summary>
        public static Transform[] TerrainBlockType(TerrainBlock terrainBlock, Transform root)
        {
            Transform[] arr = new Transform[terrainBlock != null ? terrainBlock.buildingBlocks.Count : 0];
            if (terrainBlock != null)
            {
                Transform rootParent = root;
                GameObject terrainRoot = new GameObject();
                terrainRoot.transform.parent = rootParent;
                terrainRoot.transform.localPosition = Vector3.zero;
                terrainRoot.transform.localRotation = Quaternion.identity;
                terrainRoot.name = "TerrainRoot";
                
                int idx = 0;
                for (int i = 0; i < terrainBlock.buildingBlocks.Count; i++)
                {
                    BuildingBlock part = terrainBlock.buildingBlocks[i];
                    // The pooler is keyed by the part's terrainPart, so each building block draws
                    // an object matching its own part.
                    GameObject go = SectorManager.Instance.SectorDataPooler.NextFree(part.terrainPart);
                    
                    go.transform.parent = terrainRoot.transform;
                    go.transform.localPosition = part.relativePosition;
                    go.transform.localRotation = part.relativeOrientation;

                    arr[idx] = go.transform;

                    // Activation comes only after the parent and local pose are set.
                    go.SetActive(true);
                    idx++;
                }
            }

            return arr;
        }

        /// <summary>
        /// Returns the pooled rail object's own transform, not RailRoot, unlike
        /// Instantiate.RailType; a null railPart returns null and creates no RailRoot.
        /// </summary>
        public static Transform RailType(RailPart railPart, Transform root)
        {
            Transform rootParent = null;
            if (railPart != null)
            {
                Transform railParent = root;
                GameObject railRoot = new GameObject();
                railRoot.transform.parent = railParent;
                railRoot.transform.localPosition = Vector3.zero;
                railRoot.transform.localRotation = Quaternion.identity;
                railRoot.name = "RailRoot";

                GameObject go = SectorManager.Instance.SectorDataPooler.NextFree(railPart);

                go.transform.parent = railRoot.transform;
                // The position is rebuilt component by component from the stored local position.
                go.transform.localPosition = new Vector3(railPart.localPosition.x, railPart.localPosition.y, railPart.localPosition.z);
                go.transform.localRotation = railPart.localRotation;

                go.SetActive(true);

                rootParent = railRoot.transform;

                return go.transform;
            }
            return rootParent;
        }

        /// <summary>
        /// ObstacleRoot is created even when the list is empty, and the returned array holds one
        /// transform per part in input order.
        /// </summary>
        public static Transform[] Obstacles(ObstaclePart[] obstaclePartList, Transform root)
        {
            Transform[] arr = new Transform[obstaclePartList.Length];
            GameObject obstacleRoot = new GameObject();
            obstacleRoot.transform.parent = root;
            obstacleRoot.transform.localPosition = Vector3.zero;
            obstacleRoot.transform.localRotation = Quaternion.identity;
            obstacleRoot.name = "ObstacleRoot";

            if (obstaclePartList != null && obstaclePartList.Length > 0)
            {
                int idx = 0;
                for (int i = 0; i < obstaclePartList.Length; i++)
                {
                    ObstaclePart part = obstaclePartList[i];
                    GameObject go = SectorManager.Instance.SectorDataPooler.NextFree(part);
                    
                    go.transform.parent = obstacleRoot.transform;
                    go.transform.localPosition = part.localPosition;
                    go.transform.localRotation = part.localRotation;
                    
                    arr[idx] = go.transform;
                    
                    go.SetActive(true);
                    
                    idx++;
                }
            }

            return arr;
        }

        /// <summary>
        /// Follows the same pattern as Obstacles: CosmeticRoot is always created, and transforms
        /// come back in input order.
        /// </summary>
        public static Transform[] Cosmetics(CosmeticPart[] cosmeticPartList, Transform root)
        {
            Transform[] arr = new Transform[cosmeticPartList.Length];
            GameObject cosmeticRoot = new GameObject();
            cosmeticRoot.transform.parent = root;
            cosmeticRoot.transform.localPosition = Vector3.zero;
            cosmeticRoot.transform.localRotation = Quaternion.identity;
            cosmeticRoot.name = "CosmeticRoot";

            if (cosmeticPartList != null && cosmeticPartList.Length > 0)
            {
                int idx = 0;
                for (int i = 0; i < cosmeticPartList.Length; i++)
                {
                    CosmeticPart part = cosmeticPartList[i];
                    GameObject go = SectorManager.Instance.SectorDataPooler.NextFree(part);
                    
                    go.transform.parent = cosmeticRoot.transform;
                    go.transform.localPosition = part.localPosition;
                    go.transform.localRotation = part.localRotation;
                    
                    arr[idx] = go.transform;

                    go.SetActive(true);
                    
                    idx++;
                }
            }

            return arr;
        }
    }

    
    /// <summary>
    /// Builds the same hierarchy as Pool but with GameObject.Instantiate copies of each prefab, so
    /// nothing is drawn from or returned to the pooler. Each method returns the grouping root
    /// rather than the individual parts.
    /// </summary>
    public class Instantiate
    {
        /// <summary>
        /// Creates SectorRoot at the given world position with identity rotation. It then lays out
        /// every road block of a clone of the sector under its own "BlockN" child, always with
        /// collectibles skipped.
        /// </summary>
        public static Transform Sector(SectorBlockType sector, Vector3 position)
        {
            GameObject sectorRoot = null;
            sectorRoot = new GameObject();
            sectorRoot.transform.position = position;
            sectorRoot.transform.rotation = Quaternion.identity;
            sectorRoot.name = "SectorRoot";

            SectorBlockType s = null; 
            // Work is done on sector.Clone(), so the blocks are read from the copy rather than the
            // passed object.
            s = sector.Clone();
            int blockCount = 0;
            
            for (int i = 0; i < s.blocks.Count; i++)
            {
                RoadBlockType block = s.blocks[i];
                
                GameObject blockParent = new GameObject();
                
                blockParent.transform.parent = sectorRoot.transform;
                // blockCount always equals i, so the names run Block0, Block1 and so on in list
                // order.
                blockParent.name = "Block" + blockCount;
                // Blocks are spaced 200 units apart along z from the root, so block 2 ends up at z
                // plus 400 relative to the root.
                blockParent.transform.localPosition = new Vector3(0, 0, blockCount * 200);
                RoadBlockType(block, blockParent.transform, true);
                blockCount++;
            }
            
            return sectorRoot.transform;
        }
        
        /// <summary>
        /// Builds terrain, rail, obstacles and cosmetics under root in that order and discards the
        /// returned roots. Collectibles are added only when noCollects is false, so passing true
        /// skips them.
        /// </summary>
        public static void RoadBlockType(RoadBlockType roadBlock, Transform root, bool noCollects)
        {
            TerrainBlockType(roadBlock.terrainBlock, root);
            RailType(roadBlock.railBlock, root);
            Obstacles(roadBlock.obstacles.ToArray(), root);
            Cosmetics(roadBlock.cosmetics.ToArray(), root);
            
            if (!noCollects)
            {
                Collectibles(roadBlock.collectibleList.ToArray(), root);
            }
        }

        /// <summary>
        /// Returns TerrainRoot, or null with nothing created when terrainBlock is null.
        /// </summary>
        public static Transform TerrainBlockType(TerrainBlock terrainBlock, Transform root)
        {
            Transform rootParent = null;
            if (terrainBlock != null)
            {
                Transform terrainParent = root;
                GameObject terrainRoot = new GameObject();
                terrainRoot.transform.parent = terrainParent;
                terrainRoot.transform.localPosition = Vector3.zero;
                terrainRoot.transform.localRotation = Quaternion.identity;
                terrainRoot.name = "TerrainRoot";

                for (int i = 0; i < terrainBlock.buildingBlocks.Count; i++)
                {
                    BuildingBlock part = terrainBlock.buildingBlocks[i];
                    GameObject go = (GameObject)GameObject.Instantiate(part.terrainPart.prefab);
                    
                    go.transform.parent = terrainRoot.transform;
                    go.transform.localPosition = part.relativePosition;
                    go.transform.localRotation = part.relativeOrientation;
                }

                rootParent = terrainRoot.transform;
            }
            return rootParent;
        }

        /// <summary>
        /// Returns RailRoot, the grouping object, not the rail copy itself.
        /// </summary>
        public static Transform RailType(RailPart railPart, Transform root)
        {
            Transform rootParent = null;
            if (railPart != null)
            {
                Transform railParent = root;
                GameObject railRoot = new GameObject();
                railRoot.transform.parent = railParent;
                railRoot.transform.localPosition = Vector3.zero;
                railRoot.transform.localRotation = Quaternion.identity;
                railRoot.name = "RailRoot";

                GameObject go = (GameObject)GameObject.Instantiate(railPart.prefab);
                go.transform.parent = railRoot.transform;
                go.transform.localPosition = new Vector3(railPart.localPosition.x, railPart.localPosition.y, railPart.localPosition.z);
                go.transform.localRotation = railPart.localRotation;

                rootParent = railRoot.transform;
            }
            return rootParent;
        }

        /// <summary>
        /// ObstacleRoot is created and returned even for a null or empty list, so callers always
        /// get a parent.
        /// </summary>
        public static Transform Obstacles(ObstaclePart[] obstaclePartList, Transform root)
        {
            GameObject obstacleRoot = new GameObject();
            obstacleRoot.transform.parent = root;
            obstacleRoot.transform.localPosition = Vector3.zero;
            obstacleRoot.transform.localRotation = Quaternion.identity;
            obstacleRoot.name = "ObstacleRoot";

            if (obstaclePartList != null && obstaclePartList.Length > 0)
            {
                for (int i = 0; i < obstaclePartList.Length; i++)
                {
                    ObstaclePart part = obstaclePartList[i];
                    GameObject go = (GameObject)GameObject.Instantiate(part.prefab);

                    go.transform.parent = obstacleRoot.transform;
                    go.transform.localPosition = part.localPosition;
                    go.transform.localRotation = part.localRotation;
                }
            }

            return obstacleRoot.transform;
        }

        /// <summary>
        /// Behaves like Obstacles: CosmeticRoot is always created and returned.
        /// </summary>
        public static Transform Cosmetics(CosmeticPart[] cosmeticPartList, Transform root)
        {
            GameObject cosmeticRoot = new GameObject();
            cosmeticRoot.transform.parent = root;
            cosmeticRoot.transform.localPosition = Vector3.zero;
            cosmeticRoot.transform.localRotation = Quaternion.identity;
            cosmeticRoot.name = "CosmeticRoot";
            
            if (cosmeticPartList != null && cosmeticPartList.Length > 0)
            {
                for (int i = 0; i < cosmeticPartList.Length; i++)
                {
                    CosmeticPart part = cosmeticPartList[i];
                    GameObject go = (GameObject)GameObject.Instantiate(part.prefab);
                    
                    go.transform.parent = cosmeticRoot.transform;
                    go.transform.localPosition = part.localPosition;
                    go.transform.localRotation = part.localRotation;
                }
            }
            return cosmeticRoot.transform;
        }

        /// <summary>
        /// Prefabs come from the TreasureMaster component on the GameObject of the SectorListTester
        /// that SquadResourceHolder returns. If either lookup fails, every prefab reference stays
        /// null, so CollectibleRoot is created but no collectible is placed.
        /// </summary>
        public static Transform Collectibles(SectorCollectible[] collectibleList, Transform root)
        {
            #region Collectible Prefabs
            GameObject r1Go = null;
            GameObject r3Go = null;
            GameObject powGo = null;
            GameObject magGo = null;
            GameObject douGo = null;
            GameObject reGo = null;
            GameObject wpGo = null;

            SectorListTester squadReferences = SquadResourceHolder.GetSectorListTester();
            if (squadReferences != null)
            {
                GameObject curSquad = squadReferences.gameObject;

                TreasureMaster tureRef = curSquad.GetComponent<TreasureMaster>();
                if (tureRef != null)
                {
                    r1Go = tureRef.r1Prefab;
                    r3Go = tureRef.r3Prefab;
                    magGo = tureRef.magnetPrefab;
                    douGo = tureRef.doublerPrefab;
                    reGo = tureRef.hullRepairPrefab;
                    wpGo = tureRef.weaponPotencyPrefab;
                    powGo = tureRef.genericPowerUp;
                }
            }
            #endregion

            GameObject collectibleRoot = new GameObject();
            collectibleRoot.transform.parent = root;
            collectibleRoot.transform.localPosition = Vector3.zero;
            collectibleRoot.transform.localRotation = Quaternion.identity;
            collectibleRoot.name = "CollectibleRoot";

            if (collectibleList != null && collectibleList.Length > 0)
            {
                for (int i = 0; i < collectibleList.Length; i++)
                {
                    SectorCollectible part = collectibleList[i];

                    GameObject partRef = null;
                    // Maps the entry's type to one of the looked-up prefabs; NONE, and any type
                    // not listed, leaves partRef null.
                    switch (part.prefabType)
                    {
                        #region PrefabType switch
                        case TreasureMaster.CollectPrefabType.NONE:
                            {
                                partRef = null;
                                break;
                            }
                        case TreasureMaster.CollectPrefabType.R1:
                            {
                                partRef = r1Go;
                                break;
                            }
                        case TreasureMaster.CollectPrefabType.R3:
                            {
                                partRef = r3Go;
                                break;
                            }
                        case TreasureMaster.CollectPrefabType.POWERUP:
                            {
                                partRef = powGo;
                                break;
                            }
                        case TreasureMaster.CollectPrefabType.MAGNET:
                            {
                                partRef = magGo;
                                break;
                            }
                        case TreasureMaster.CollectPrefabType.DOUBLER:
                            {
                                partRef = douGo;
                                break;
                            }
                        case TreasureMaster.CollectPrefabType.WEAPON_POTENCY:
                            {
                                partRef = wpGo;
                                break;
                            }
                        case TreasureMaster.CollectPrefabType.HULL_REPAIR:
                            {
                                partRef = reGo;
                                break;
                            }
                        #endregion
                    }

                    // Entries whose type resolves to no prefab are skipped without error, so the
                    // root may have fewer children than the list has entries.
                    if (partRef != null)
                    {
                        GameObject go = (GameObject)GameObject.Instantiate(partRef);

                        go.transform.parent = collectibleRoot.transform;
                        go.transform.localPosition = part.localPosition;
                        go.transform.localRotation = part.localRotation;
                    }
                }
            }

            return collectibleRoot.transform;
        }
    }
}
