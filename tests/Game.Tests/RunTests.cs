/*
 * Checks the run itself: the action scene loading from the menu, the sector order taken from the
 * level flow, old road being freed, lane moves by swipe or key, and the tutorial sector looping.
 * Event handlers are attached before OpenScene so the first sector and milestone are recorded. The
 * last test builds a SectorPooler, SectorManager and Architect by hand, with no scene, and draws
 * road blocks directly.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class RunTests : GameTest
    {
        [Fact]
        public void StartButtonLaunchesTheRun()
        {
            StartGame();
            Engine.Run(8f);
            Assert.Equal(Player.SceneNames.Menu, Application.loadedLevelName);
            float bar = 0f;
            // The bar is read while loading is under way, because the menu UI holding it is gone
            // once the action scene is up.
            UIManager.OnActionSceneLoadingPercentage += p => bar = Find<LaunchProgression>().progression.value;
            Player.Commands.Run("click StartButton");
            Engine.Run(4f);
            Assert.True(bar > 0f);
            Assert.Equal(Player.SceneNames.Action, Application.loadedLevelName);
            Assert.Null(GameObject.Find(Player.SceneNames.MenuUI));
            Assert.NotNull(GameObject.Find(Player.SceneNames.ActionUI));
            // Block1 is the first road block of the run.
            Assert.NotNull(GameObject.Find("Block1"));
        }

        [Fact]
        public void RunLaysSectorsInFlowOrderAndFreesRoadBehind()
        {
            List<string> laid = new List<string>();
            List<int> milestones = new List<int>();
            LevelCreationEventManager.OnChangeSector += (name, type) => laid.Add(name);
            GamePlayEventManager.OnMilestoneChanged += milestones.Add;
            OpenScene();
            // After 22 s the last laid sector is a boss, and for 8 more seconds no further sector
            // is laid.
            Engine.Run(22f);
            // A boss sector's road loops while its boss lives; the flow goes on once it is dead.
            Assert.StartsWith("Boss", laid.Last());
            int count = laid.Count;
            Engine.Run(8f);
            Assert.Equal(count, laid.Count);
            // 1e6 damage kills the boss, so the flow continues.
            WarfareEventManager.TriggerGameEntityShot(Find<Boss>(), Player.ActionScene.Ship.GetComponent<Gunship>(), Warfare.WeaponType.Pounder_Standard, 1e6f, 1f);
            Engine.Run(14f);

            Assert.Contains(laid[0], new[] { "Plains", "Ridge", "Canyon" });
            Assert.Equal("Squadron", laid[1]);
            // Then the last milestone over and over: Ridge or Canyon, Plains, a boss.
            for (int i = 2; i < laid.Count; i++)
            {
                // The pattern from index 2 is: i=2 Ridge or Canyon, i=3 Plains, i=4 a boss, i=5
                // Ridge or Canyon, and so on.
                if ((i - 2) % 3 == 0) Assert.Contains(laid[i], new[] { "Ridge", "Canyon" });
                else if ((i - 2) % 3 == 1) Assert.Equal("Plains", laid[i]);
                else Assert.StartsWith("Boss", laid[i]);
            }
            // The least-used option goes first: a new boss each time, Ridge and Canyon in turn.
            List<string> bosses = laid.Where(n => n.StartsWith("Boss")).ToList();
            // This span holds exactly two boss sectors, and they are not the same boss.
            Assert.Equal(2, bosses.Count);
            Assert.Equal(bosses.Count, bosses.Distinct().Count());
            Assert.InRange(laid.Count(n => n == "Ridge") - laid.Count(n => n == "Canyon"), -1, 1);
            // Milestones arrive one by one as 1, 2, 3… with none skipped or repeated.
            Assert.Equal(Enumerable.Range(1, milestones.Count), milestones);
            Assert.True(milestones.Count >= 3);

            // Only root-level Block objects count. Block1 is gone and 4 to 6 blocks remain, so the
            // road behind the ship is freed.
            List<GameObject> blocks = Engine.AllGameObjects.Where(g => g.name.StartsWith("Block") && g.transform.parent == null).ToList();
            Assert.Null(GameObject.Find("Block1"));
            Assert.InRange(blocks.Count, 4, 6);
        }

        [Fact]
        public void SwipeMovesTheShipALaneWithinTheRoad()
        {
            string first = null;
            // The ?? keeps only the first sector name reported.
            LevelCreationEventManager.OnChangeSector += (name, type) => first = first ?? name;
            OpenScene();
            Engine.Run(0.2f);
            // The lane limits live until the anchor passes 200 units are those of the first sector's second block.
            int right = SectorManager.Instance.SectorDatabase.FindFirstName(first).blocks[1].rightLaneCount;
            Transform ship = Player.ActionScene.Ship.transform;

            Player.Commands.Run("swipe right");
            Engine.Run(0.35f);
            // The ship starts in lane 0, and one swipe moves it to lane 1.
            Assert.Equal(1, Lane(ship));
            for (int i = 0; i < right; i++)
            {
                Player.Commands.Run("swipe right");
                Engine.Run(0.35f);
            }
            // The loop gives right more swipes after the first, so the last one is clamped. For
            // example, with right = 2 the lanes go 1, 2, 2.
            Assert.Equal(right, Lane(ship));
            Player.Commands.Run("key A");
            Engine.Run(0.35f);
            // Key A moves one lane left.
            Assert.Equal(right - 1, Lane(ship));
        }

        static int Lane(Transform ship)
        {
            // The lane index is x divided by the lane width, rounded: lane 0 is at x = 0, and
            // negative lanes are to the left.
            return Mathf.RoundToInt(ship.position.x / Player.LevelData.Lane);
        }

        [Fact]
        public void TutorialSectorLoopsUntilTheTutorialEnds()
        {
            SectorPooler pooler = Engine.CreatePrefab("SectorPooler").AddComponent<SectorPooler>();
            // Fills the pooler with the test level data and wires the sector manager and architect
            // to it without loading a scene.
            Player.LevelData.Fill(pooler);
            SectorManager.Instance.SetUp(pooler, pooler.levelFlowDatabase.currentLevelFlow, pooler.sectorDatabase, pooler.enemySquadDatabase, true);
            Architect.Instance.Setup(pooler, null);

            for (int i = 0; i < 5; i++)
                Assert.Equal("Tutorial", Architect.Instance.GetNextRoadBlock().sectorName);
            GamePlayEventManager.TriggerCondition(GameConstants.StockConditions.CUSTOMEVENT, "TUTORIALEND");
            // After the TUTORIALEND condition, one more Tutorial block still comes; only the next
            // one is a regular sector.
            Assert.Equal("Tutorial", Architect.Instance.GetNextRoadBlock().sectorName);
            Assert.Contains(Architect.Instance.GetNextRoadBlock().sectorName, new[] { "Plains", "Ridge", "Canyon" });
        }
    }
}
