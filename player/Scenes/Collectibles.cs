// The collectible prefabs' parts beyond those ActionScene.Collectible gives them, as the prefabs held them:
// the "Collect" tag (PlayerCollisionHandler lets such contacts pass) and the spinning visual that Collect
// hides once taken (CollectibleRotate). Also the road blocks' shard and power-up spots beside LevelData's
// cores. Nothing shows the game's own placements; these are the plainest that work: in every sector with
// cores a shard after them, a magnet before the first block's cores and a power-up spot (a quarter chance
// each of magnet, hull repair, weapon potency and score doubler) before the second block's.
using UnityEngine;

namespace Player
{
    public static class Collectibles
    {
        public static void Dress(TreasureMaster treasures, SectorDatabaseType sectors)
        {
            foreach (GameObject prefab in new[] { treasures.r1Prefab, treasures.r3Prefab, treasures.magnetPrefab,
                treasures.doublerPrefab, treasures.hullRepairPrefab, treasures.weaponPotencyPrefab })
            {
                prefab.tag = "Collect";
                GameObject visual = new GameObject(prefab.name + "Visual");
                visual.transform.parent = prefab.transform;
                visual.AddComponent<Renderer>();
                visual.AddComponent<CollectibleRotate>().speed = 90f;
                prefab.GetComponent<Collect>().collectVisual = visual;
            }
            foreach (SectorBlockType sector in sectors.sectorList)
                for (int i = 0; i < sector.blocks.Count; i++)
                {
                    RoadBlockType block = sector.blocks[i];
                    if (block.collectibleList.Count == 0) continue;
                    Spot(block, TreasureMaster.CollectPrefabType.R3, 90f, 0f);
                    if (i < 2) Spot(block, i == 0 ? TreasureMaster.CollectPrefabType.MAGNET : TreasureMaster.CollectPrefabType.POWERUP, -90f, 0.25f);
                }
        }

        static void Spot(RoadBlockType block, TreasureMaster.CollectPrefabType type, float z, float chance)
        {
            SectorCollectible spot = new SectorCollectible();
            spot.prefabType = type;
            spot.localPosition = new Vector3(0f, LevelData.ShipHeight, z);
            spot.magnetPossibility = spot.repairPossibility = spot.weaponPotencyPossibility = spot.twoFoldPossibility = chance;
            block.collectibleList.Add(spot);
        }
    }
}
