// The level data of the action scene, in its plainest working form, set as the inspector set the
// serialized fields of the sectorPooler prefab: the part catalogues SectorPooler pools, the sectors
// of road blocks Architect hands out, the LevelFlow Contractor walks, an empty squad database and
// ResourceProgressionPerLevel. Road blocks are 200 units long and centred on their root (Engineer
// spawns one per 200 units and puts a sector's notice 80 units behind the root); lanes are 25 units
// apart (TreasureMaster puts lane n at x = n * 25) and the ship flies at y = 8.5.
using System.Collections.Generic;
using UnityEngine;

namespace Player
{
    public static class LevelData
    {
        public const float Lane = 25f;
        public const float ShipHeight = 8.5f;

        /// <summary>Squad names the Squadron sector's SPAWN_ENEMY_SQUAD triggers ask EnemyGenerator for (their data comes with the enemies).</summary>
        public static readonly string[] Squads = { "Squad1" };
        /// <summary>Boss code names, one SPAWN_BOSS sector each, matched against EnemyGenerator.bossRecord names.</summary>
        public static readonly string[] Bosses = { "BlackSpear", "Punchbag", "Bulwark", "WorldOfPain", "GiantHornet", "Corruptor" };
        /// <summary>The render-settings preset the CHANGE_RENDER_SETTINGS triggers name (DynamicSettingHandler's list).</summary>
        public const string RenderPreset = "Default";

        static TerrainPart ground;
        static RailPart rail;
        static ObstaclePart barrier;
        static CosmeticPart pylon;
        static TerrainBlock groundBlock;
        static Grid openGrid;

        /// <summary>Fills the sectorPooler prefab's databases.</summary>
        public static void Fill(SectorPooler pooler)
        {
            // The catalogues: one prefab each; pooled parts placed in road blocks are their Clone(), so IDs match.
            ground = Part(new TerrainPart(), "Ground", 6, 10, "RoadBlock", new Vector3(9 * Lane, 2f, 200f), new Vector3(0f, -1f, 0f));
            rail = Part(new RailPart(), "Rail", 6, 10, null, Vector3.zero, Vector3.zero);
            barrier = Part(new ObstaclePart(), "Barrier", 8, 16, "Obstacle", new Vector3(20f, 20f, 5f), Vector3.zero);
            pylon = Part(new CosmeticPart(), "Pylon", 12, 20, null, Vector3.zero, Vector3.zero);
            pooler.terrainPartDatabase = new TerrainPartDatabase();
            Catalogue(pooler.terrainPartDatabase, ground);
            pooler.roadBlockPartDatabase = new RoadblockObjectDatabase();
            Catalogue(pooler.roadBlockPartDatabase.railDatabase, rail);
            Catalogue(pooler.roadBlockPartDatabase.obstacleDatabase, barrier);
            Catalogue(pooler.roadBlockPartDatabase.cosmeticDatabase, pylon);

            groundBlock = new TerrainBlock();
            BuildingBlock bb = new BuildingBlock();
            bb.terrainPart = (TerrainPart)ground.Clone();
            groundBlock.buildingBlocks.Add(bb);
            pooler.terrainBlockDatabase = new TerrainBlockDatabase();
            pooler.terrainBlockDatabase.terrainBlockList.Add(groundBlock);
            pooler.terrainBlocks = new List<TerrainBlock> { groundBlock };
            // 9 x 4 x 8 cells, all free: GridMaster decodes every block's grid as 288 bools.
            openGrid = new Grid(new List<bool>(new bool[288]), 9, 4, 8);

            SectorDatabaseType db = new SectorDatabaseType();
            // The tutorial loops its two blocks until TutorialControls raises CUSTOMEVENT "TUTORIALEND".
            db.sectorList.Add(Road("Tutorial", Sector.SectorType.TUTORIAL, Loop("tutorial", GameConstants.StockConditions.CUSTOMEVENT, "TUTORIALEND")));
            // ALTER_SPEED is (speed change, seconds) as Engineer reads it; 0 keeps the base speed.
            db.sectorList.Add(Road("Plains", Sector.SectorType.TREASURE_HUNT,
                Block(3, 3, true, Trigger(GameConstants.TriggerType.CHANGE_RENDER_SETTINGS, RenderPreset, "1"),
                    Trigger(GameConstants.TriggerType.ALTER_SPEED, "0", "1")), Block(3, 3, true)));
            db.sectorList.Add(Road("Ridge", Sector.SectorType.OBSTACLE_RUN, Block(2, 2, true), Block(2, 2, true)));
            db.sectorList.Add(Road("Canyon", Sector.SectorType.OBSTACLE_RUN, Block(1, 1, true), Block(1, 1, true)));
            db.sectorList.Add(Road("Squadron", Sector.SectorType.FIGHT,
                Block(3, 3, true, Trigger(GameConstants.TriggerType.SPAWN_ENEMY_SQUAD, Squads[0])), Block(3, 3, true)));
            // A squad fights until it is killed or a boss comes, whose block sends what is left of it away;
            // the road then loops until BossBehaviourController raises DEATH_BOSS, so one boss fights at a time.
            foreach (string boss in Bosses)
            {
                SectorBlockType road = Road("Boss" + boss, Sector.SectorType.BOSS, Block(3, 3, true, Trigger(GameConstants.TriggerType.ENEMY_RETREAT),
                    Trigger(GameConstants.TriggerType.SPAWN_BOSS, boss)));
                road.blocks.AddRange(Loop("boss", GameConstants.StockConditions.DEATH_BOSS, ""));
                db.sectorList.Add(road);
            }
            pooler.sectorDatabase = db;

            // Milestone 1 opens with one of three sectors (LevelProgression keeps the last two first
            // sectors out of the next run's choice); the last milestone repeats, a new boss each time once the last is dead.
            LevelFlow flow = new LevelFlow();
            flow.tutorialSectorName = "Tutorial";
            flow.milestoneData.Add(Milestone(new[] { "Plains", "Ridge", "Canyon" }, new[] { "Squadron" }));
            List<string> bosses = new List<string>();
            foreach (string boss in Bosses) bosses.Add("Boss" + boss);
            flow.milestoneData.Add(Milestone(new[] { "Ridge", "Canyon" }, new[] { "Plains" }, bosses.ToArray()));
            pooler.levelFlowDatabase = new LevelFlowDatabase();
            pooler.levelFlowDatabase.currentLevelFlow = flow;

            pooler.enemySquadDatabase = new EnemySquadDataHolder();
            pooler.bossRecord = new BossPair[0];
            pooler.upgradeCostProgressionData = new UpgradeCostData();
            // One level; nothing in src reads the ranges yet, so each sector type gets an empty one.
            pooler.collectLevelProgressionData = new ResourceProgressionPerLevel(1);
            ResourceProgressionPerLevel.ResourceDataPack pack = new ResourceProgressionPerLevel.ResourceDataPack();
            for (int i = 0; i < pack.sectorData.Length; i++)
            {
                pack.sectorData[i] = new ResourceProgressionPerLevel.ResourcePerSectorType();
                pack.sectorData[i].sectorType = (Sector.SectorType)i;
            }
            pooler.collectLevelProgressionData.resourceAmountPerLevels[0] = pack;
        }

        static T Part<T>(T part, string name, int min, int max, string layer, Vector3 size, Vector3 center) where T : InsideObjectBase
        {
            part.prefab = Engine.CreatePrefab(name);
            if (layer != null)
            {
                part.prefab.layer = LayerMask.NameToLayer(layer);
                BoxCollider box = part.prefab.AddComponent<BoxCollider>();
                box.size = size;
                box.center = center;
            }
            part.minPool = min;
            part.maxPool = max;
            part.localRotation = Quaternion.identity;
            return part;
        }

        static void Catalogue<T>(PartDatabaseBase<T> database, T part)
        {
            // partList is the serialized field the inspector fills; the catalogues only add from a prefab.
            typeof(PartDatabaseBase<T>).GetField("partList", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .SetValue(database, new List<T> { part });
        }

        static T At<T>(T part, float lane, float y) where T : InsideObjectBase
        {
            T placed = (T)part.Clone();
            placed.localPosition = new Vector3(lane * Lane, y, 0f);
            return placed;
        }

        /// <summary>A road block passable on left and right lanes beside the centre one, with barriers on the lanes beyond, pylons at the road's sides and, if asked, a row of cores down the centre.</summary>
        static RoadBlockType Block(int left, int right, bool cores, params SectorTrigger[] triggers)
        {
            RoadBlockType b = new RoadBlockType();
            b.leftLaneCount = left;
            b.rightLaneCount = right;
            b.terrainBlock = groundBlock;
            b.railBlock = At(rail, 0f, 0f);
            for (int lane = left + 1; lane <= 3; lane++) b.obstacles.Add(At(barrier, -lane, 10f));
            for (int lane = right + 1; lane <= 3; lane++) b.obstacles.Add(At(barrier, lane, 10f));
            b.cosmetics.Add(At(pylon, -4f, 0f));
            b.cosmetics.Add(At(pylon, 4f, 0f));
            for (int i = -1; cores && i <= 1; i++)
            {
                SectorCollectible core = new SectorCollectible();
                core.prefabType = TreasureMaster.CollectPrefabType.R1;
                core.localPosition = new Vector3(0f, ShipHeight, i * 50f);
                b.collectibleList.Add(core);
            }
            b.aiGrid = openGrid;
            b.triggerList.AddRange(triggers);
            return b;
        }

        /// <summary>Two plain blocks, the START and END of a loop that repeats UNTIL the condition is raised.</summary>
        static RoadBlockType[] Loop(string name, GameConstants.StockConditions condition, string parameter)
        {
            RoadBlockType start = Block(3, 3, false), end = Block(3, 3, false);
            start.loopContent = SectorTypes.LoopContentType.START;
            start.loopName = name;
            start.conditional = SectorTypes.ConditionalOrderType.UNTIL;
            start.stockConditions = condition;
            start.parameter = parameter;
            end.loopContent = SectorTypes.LoopContentType.END;
            end.loopName = name;
            return new[] { start, end };
        }

        /// <summary>A trigger fired as the ship reaches the start of its block.</summary>
        static SectorTrigger Trigger(GameConstants.TriggerType type, params string[] parameters)
        {
            SectorTrigger t = new SectorTrigger();
            t.activation = SectorTrigger.Activation.POSITIONAL;
            t.localPosition = new Vector3(0f, 0f, -100f);
            t.triggerType = type;
            t.parameters = parameters;
            return t;
        }

        static SectorBlockType Road(string name, Sector.SectorType type, params RoadBlockType[] blocks)
        {
            SectorBlockType s = new SectorBlockType();
            s.name = name;
            s.type = type;
            s.blocks.AddRange(blocks);
            return s;
        }

        static LevelFlow.Milestone Milestone(params string[][] steps)
        {
            LevelFlow.Milestone m = new LevelFlow.Milestone();
            foreach (string[] options in steps)
            {
                LevelFlow.Step step = new LevelFlow.Step();
                step.sectorNameList.AddRange(options);
                m.steps.Add(step);
            }
            return m;
        }
    }
}
